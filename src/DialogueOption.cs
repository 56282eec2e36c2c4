/*
 * Holds one selectable dialogue reply: the label shown in the option box, the player sentence and
 * NPC answer queued when it is chosen, and its kind. The first constructor marks the option as a
 * quest option and links a quest and an option index. The second leaves both unset and takes the
 * kind from the caller.
 */
using Microsoft.Xna.Framework.Audio;

namespace RolePlaying
{
    public class DialogueOption
    {
        public string Text { get; set; }

        public Sentence sentencePlayer { get; set; }
        public Quest refQuest { get; set; }
        public Sentence sentenceNPC {get; set; }

        public KindOfDialogue type { get; set; }
        public DialogueOptionIndex option { get; set; }

        public DialogueOption(string T, Sentence C, Sentence f, Quest q, DialogueOptionIndex selectedOption)
        {
            Text = T;
            refQuest = q;
            sentencePlayer = C;
            sentenceNPC = f;
            type = KindOfDialogue.Quest;
            option = selectedOption;
        }

        public DialogueOption(string T, Sentence P, Sentence C, KindOfDialogue t)
        {
            Text = T;
            sentencePlayer = P;
            sentenceNPC = C;
            type = t;
        }
    }
}
