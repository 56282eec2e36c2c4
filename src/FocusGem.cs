/*
 * Focus gem item. Using it queues either its own fixed line or the player's missing-knowledge
 * line, depending on whether the player holds the focus-gem knowledge.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

namespace RolePlaying
{
    class FocusGem : Item
    {
         public FocusGem(Level level, int count)
        {
            Level = level;
            this.Count = count;
            type = KindOfItem.FocusGem;
            LoadContent();
            // This must follow LoadContent, which is where useSound gets its sound. It keeps that
            // sound and replaces the text with a fixed line.
            useSound = new Sentence(useSound.Sound, "Ich muss den Stein in einen Fokusstand setzen.");
        }

        public override void UsedItem(Player actor, GameTime gameTime)
        {
            if (actor.ContainsKnowledge(Knowledge_Index.UseFocusGem))
            {
                DialogueMaster.AddSentenceToQue(useSound);
            }
            else
            {
                DialogueMaster.AddSentenceToQue(actor.Dial_MissingKnowledge);
            }           
        }
    }
}
