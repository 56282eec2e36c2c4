/*
 * Models quests and a static registry that drives them. Each Quest reads its settings from
 * info.xml and 21 lines from dialogues.txt in its own folder, loads voice clips, and builds the
 * dialogue options an NPC offers for the quest's current state; picking an option changes the
 * state and runs the subclass hooks. QuestMaster builds every quest and marks parentless ones New.
 * Each Update promotes Waiting quests when their parent reaches the required state or an item is
 * carried, and Running ones to ReadyToFinish once enough items are held. _directory must be set
 * before the files are read, and reading must come before LoadContent, because the clips loaded
 * depend on flags read from info.xml.
 */
using System; 
using System.Collections.Generic; 
using System.Linq; 
using System.IO;
using System.Xml;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;

namespace RolePlaying
{
    public abstract class Quest
    {
        #region Properties

        /// <summary>
        /// Target of the finish condition; finishType decides which of these three reference fields
        /// is relevant.
        /// </summary>
        public KindOfNPC referenceNPC { get; set; }
        public GameObjectType referenceObject { get; set; }
        public KindOfItem referenceItem { get; set; }

        /// <summary>
        /// Set by a "finishtype" element or by a "reference" element in info.xml; whichever appears
        /// later in the file wins.
        /// </summary>
        public FinishCriterium finishType { get; set; }

        /// <summary>
        /// NPC type that hands out the quest; NpcHasOpenQuests and GetDialogueOptionsForNpc match
        /// NPCs against it.
        /// </summary>
        public KindOfNPC source_NPC { get; set; }

        /// <summary>
        /// Read-only view; the state changes only through SwitchState.
        /// </summary>
        public QuestState State
        {
            get { return _state; }
        }

        /// <summary>
        /// QuestMaster.Update promotes a Waiting quest to New when the parent quest's state equals
        /// this value.
        /// </summary>
        public QuestState NeededStateOfParentQuest { get; set; }

        /// <summary>
        /// failReason is never set or read within this file.
        /// </summary>
        public FailReason failReason { get; set; }

        /// <summary>
        /// File-system path used with File.Exists and ReadAllLines; e.g. _directory "ring" gives
        /// Content/Quests/ring/.
        /// </summary>
        public string Directory
        {
            get
            {
                return "Content/Quests/" + _directory + "/";
            }
        }

        /// <summary>
        /// The same folder relative to the ContentManager root, without the Content/ prefix, as
        /// Content.Load expects.
        /// </summary>
        public string ContentDirectory
        {
            get
            {
                return "Quests/" + _directory + "/";
            }
        }

        #endregion

        #region Fields
        /// <summary>
        /// Starts as 21 null entries; ReadQuestInformationFromFiles replaces the whole array and
        /// requires exactly DIALOGUES_COUNT lines, so every index 0 to 20 used by the Dial_ methods
        /// exists.
        /// </summary>
        private string[] DialogueLines = new string[DIALOGUES_COUNT];

        // Questinformationen
        public string DisplayName { get; set; }

        /// <summary>
        /// Folder name under Quests; the "index" element of info.xml overwrites it with its
        /// lowercased text.
        /// </summary>
        public string _directory { get; set; }
        public string Title { get; set; }
        /// <summary>
        /// Key into QuestMaster.allQuests, or the literal string "null" for a quest that is
        /// available from the start.
        /// </summary>
        public string ParentQuestName { get; set; }

        /// <summary>
        /// How many of referenceItem the player must carry before Update marks a running quest
        /// ReadyToFinish.
        /// </summary>
        public int ItemAmountToGet { get; set; }
        public int levelIndex { get; set; }
        public int index { get; set; }

        public bool HelpAvailable { get; set; }
        public bool IsRepeatable { get; set; }
        public bool HasToBeDone { get; set; }

        public bool askedForHelp { get; set; }
        public bool shallCheckForItem { get; set; }
        /// <summary>
        /// Read by QuestMaster.Update: a Waiting quest with this flag becomes New once the player
        /// holds at least one referenceItem.
        /// </summary>
        public bool NeedsItemToBeReady { get; set; }
        /// <summary>
        /// Set by an item reference in info.xml; makes Update check the inventory and makes
        /// LoadContent load the finish clips.
        /// </summary>
        public bool NeedsItemToFinish { get; set; }

        /// <summary>
        /// Number of lines dialogues.txt must hold; each position maps to exactly one Dial_ method
        /// below.
        /// </summary>
        private const int DIALOGUES_COUNT = 21;

        #region SoundEffects
        //sounds
        private SoundEffect Speak_helloRunning;
        /// <summary>
        /// Voice clips paired with the DialogueLines entry at the same position; LoadContent
        /// assigns only some of them, depending on the quest's flags.
        /// </summary>
        public SoundEffect Speak_whatIsTask;
        public SoundEffect Speak_tellTask;
        public SoundEffect Speak_AcceptTask;
        public SoundEffect Speak_AcceptAccept;
        public SoundEffect Speak_DenieTask;
        public SoundEffect Speak_AcceptDenie;
        public SoundEffect Speak_NeedHelp;
        public SoundEffect Speak_tellHelp;
        public SoundEffect Speak_backLater;
        public SoundEffect Speak_AcceptLater;
        public SoundEffect Speak_Finish;
        public SoundEffect Speak_AcceptFinish;
        public SoundEffect Speak_QuitRunning;
        public SoundEffect Speak_AcceptQuit;
        public SoundEffect Speak_DenieQuit;
        public SoundEffect Speak_FailTask;
        public SoundEffect Speak_AcceptFail;
        public SoundEffect Speak_RepeatQuest;
        public SoundEffect Speak_AcceptRepeat;
        public SoundEffect Speak_DenieRepeat;

        #endregion

        /// <summary>
        /// Holds QuestState's default value until SwitchState is first called.
        /// </summary>
        private QuestState _state;


        // GetDialogues
        public Sentence Dial_helloRunning()
        {
            // Each Dial_ accessor pairs a clip with the dialogue line at the matching position and
            // builds a new Sentence on every call.
            return new Sentence(Speak_helloRunning, DialogueLines[0]);
        }
        public Sentence Dial_whatIsTask()
        {
            return new Sentence(Speak_whatIsTask, DialogueLines[1]);

        }
        public Sentence Dial_tellTask()
        {
            return new Sentence(Speak_tellTask, DialogueLines[2]);
        }
        public Sentence Dial_AcceptTask()
        {
            return new Sentence(Speak_AcceptTask, DialogueLines[3]);
        }
        public Sentence Dial_AcceptAccept()
        {
            return new Sentence(Speak_AcceptAccept, DialogueLines[4]);
        }
        public Sentence Dial_DenieTask()
        {
            return new Sentence(Speak_DenieTask, DialogueLines[5]);
        }
        public Sentence Dial_AcceptDenie()
        {
            return new Sentence(Speak_AcceptDenie, DialogueLines[6]);
        }
        public Sentence Dial_NeedHelp()
        {
            return new Sentence(Speak_NeedHelp, DialogueLines[7]);
        }
        public Sentence Dial_tellHelp()
        {
            return new Sentence(Speak_tellHelp, DialogueLines[8]);
        }
        public Sentence Dial_backLater()
        {
            return new Sentence(Speak_backLater, DialogueLines[9]);
        }
        public Sentence Dial_AcceptLater()
        {
            return new Sentence(Speak_AcceptLater, DialogueLines[10]);
        }
        public Sentence Dial_Finish()
        {
            return new Sentence(Speak_Finish, DialogueLines[11]);
        }
        public Sentence Dial_AcceptFinish()
        {
            return new Sentence(Speak_AcceptFinish, DialogueLines[12]);
        }
        public Sentence Dial_QuitRunning()
        {
            return new Sentence(Speak_QuitRunning, DialogueLines[13]);
        }
        public Sentence Dial_AcceptQuit()
        {
            return new Sentence(Speak_AcceptQuit, DialogueLines[14]);
        }
        public Sentence Dial_DenieQuit()
        {
            return new Sentence(Speak_DenieQuit, DialogueLines[15]);
        }
        public Sentence Dial_FailTask()
        {
            return new Sentence(Speak_FailTask, DialogueLines[16]);
        }
        public Sentence Dial_AcceptFail()
        {
            return new Sentence(Speak_AcceptFail, DialogueLines[17]);
        }
        public Sentence Dial_RepeatQuest()
        {
            return new Sentence(Speak_RepeatQuest, DialogueLines[18]);
        }
        public Sentence Dial_AcceptRepeat()
        {
            return new Sentence(Speak_AcceptRepeat, DialogueLines[19]);
        }
        public Sentence Dial_DenieRepeat()
        {
            return new Sentence(Speak_DenieRepeat, DialogueLines[20]);
        }

        #endregion

        #region Instance Constructor/Destructors

        /// <summary>
        /// creates a new quest-instance
        /// </summary>
        protected Quest()
        {
        }

        #endregion Instance Constructor/Destructors

        #region Methods

        /// <summary>
        /// Handles Initialization calls
        /// </summary>
        /// <param name="content">
        /// A <see cref="ContentManager"/>
        /// </param>
        public void Initialize(ContentManager content)
        {
        }

        /// <summary>
        /// Loads all Content for this Instance
        /// </summary>
        /// <param name="Content">
        /// A <see cref="ContentManager"/>
        /// </param>
        public void LoadContent(ContentManager Content)
        {
            // lade alle bisher bekannten dialoge

            Speak_helloRunning = Content.Load<SoundEffect>(ContentDirectory + "hello_quest");
            Speak_whatIsTask = Content.Load<SoundEffect>(ContentDirectory + "what_is_task");
            Speak_tellTask = Content.Load<SoundEffect>(ContentDirectory + "tell_task");
            Speak_AcceptTask = Content.Load<SoundEffect>(ContentDirectory + "accept");
            Speak_AcceptAccept = Content.Load<SoundEffect>(ContentDirectory + "accept_accept");
            Speak_NeedHelp = Content.Load<SoundEffect>(ContentDirectory + "help");
            Speak_tellHelp = Content.Load<SoundEffect>(ContentDirectory + "accept_help");
            Speak_backLater = Content.Load<SoundEffect>(ContentDirectory + "back_later");
            Speak_AcceptLater = Content.Load<SoundEffect>(ContentDirectory + "accept_later");
            Speak_QuitRunning = Content.Load<SoundEffect>(ContentDirectory + "quit");
            Speak_DenieQuit = Content.Load<SoundEffect>(ContentDirectory + "denie_quit");
            Speak_RepeatQuest = Content.Load<SoundEffect>(ContentDirectory + "repeat");
            Speak_DenieRepeat = Content.Load<SoundEffect>(ContentDirectory + "denie_repeat");
            // Finish clips load only for quests finished by talking or by delivering items; for
            // other quests Speak_Finish and Speak_AcceptFinish stay unassigned.
            if (finishType == FinishCriterium.TalkToNPC || NeedsItemToFinish)
            {
                Speak_Finish = Content.Load<SoundEffect>(ContentDirectory + "finish");
                Speak_AcceptFinish = Content.Load<SoundEffect>(ContentDirectory + "accept_finish");
            }
            // Optional quests also get the fail, deny and quit-acceptance clips; Speak_AcceptQuit
            // loads the same accept_fail asset as Speak_AcceptFail.
            if (!HasToBeDone)
            {
                Speak_FailTask = Content.Load<SoundEffect>(ContentDirectory + "fail");
                Speak_AcceptFail = Content.Load<SoundEffect>(ContentDirectory + "accept_fail");
                Speak_DenieTask = Content.Load<SoundEffect>(ContentDirectory + "denie");
                Speak_AcceptDenie = Content.Load<SoundEffect>(ContentDirectory + "accept_denie");
                Speak_AcceptQuit = Content.Load<SoundEffect>(ContentDirectory + "accept_fail");

            }
            // accept_repeat is loaded only for repeatable quests, while the repeat and deny-repeat
            // clips above load for every quest.
            if (IsRepeatable)
            {
                Speak_AcceptRepeat = Content.Load<SoundEffect>(ContentDirectory + "accept_repeat");
            }
        }

        /// <summary>
        /// Reads quest-informations from file
        /// </summary>
        /// <exception cref="Exception">
        /// if file is corrupted or data can't be read
        /// </exception>
        public void ReadQuestInformationFromFiles()
        {
            // Both paths are built from _directory before parsing, so it must already hold the
            // quest's folder name.
            string infoFile = Directory + "info.xml";
            string dialoguesFile = Directory + "dialogues.txt";

            // If either file is missing, the method throws before any field is changed.
            if (!File.Exists(infoFile) || !File.Exists(dialoguesFile))
            {
                throw new Exception("Missing quest file!");
            }

            XmlDocument doc = new XmlDocument();
            doc.Load(infoFile);
            // Index 1 takes the second top-level node, so the file must begin with one node, such
            // as an XML declaration, ahead of the root element.
            var child = doc.ChildNodes[1];

            if (child.HasChildNodes)
            {
                foreach (XmlNode element in child.ChildNodes)
                {
                    // Values are lowercased before comparison; only the "name" element keeps its
                    // original casing.
                    string innerText = element.InnerText.ToLower();

                    switch (element.Name.ToLower())
                    {
                        case "source_character":
                            // Tries KindOfNPC values 0 through 8 against the lowercased text; if
                            // none matches, source_NPC keeps its previous value.
                            for (int i = 0; i < 9; i++)
                            {
                                if (innerText == ((KindOfNPC)i).ToString())
                                {
                                    source_NPC = (KindOfNPC)i;
                                }
                            }
                            break;

                        case "isrepeatable":
                            // Convert.ToBoolean accepts "true" or "false" and throws a
                            // FormatException for any other text.
                            IsRepeatable = Convert.ToBoolean(innerText);
                            break;

                        case "parentquest":
                            ParentQuestName = innerText;
                            break;

                        case "parentqueststate":
                            // Depends on "parentquest" appearing earlier in the file. Because the
                            // text is lowercased, "NULL" also counts as no parent, and the state
                            // is then set to LAST_INDEX. Otherwise the text is read as a number
                            // and cast, so "3" becomes the QuestState with value 3.
                            if(ParentQuestName == "null")
                            {
                                NeededStateOfParentQuest = QuestState.LAST_INDEX;
                            } else
                            {
                                int questState = Convert.ToInt32(innerText);
                                NeededStateOfParentQuest = (QuestState)questState;
                            }

                            break;

                        case "finishtype":
                            // Any value other than item, talk or usage throws
                            // NotImplementedException.
                            switch (innerText)
                            {
                                case "item":
                                    finishType = FinishCriterium.ItemToGet;
                                    break;

                                case "talk":
                                    finishType = FinishCriterium.TalkToNPC;
                                    break;

                                case "usage":
                                    finishType = FinishCriterium.UseItem;
                                    break;

                                default:
                                    throw new NotImplementedException();
                            }
                            break;

                        case "hastobedone":
                            HasToBeDone = Convert.ToBoolean(innerText);
                            break;

                        case "helpavailable":
                            HelpAvailable = Convert.ToBoolean(innerText);
                            break;

                        case "name":
                            // Keeps the original casing because it is shown to the player in
                            // system messages.
                            DisplayName = element.InnerText;
                            break;

                        case "index":
                            // Overwrites _directory with the lowercased value. Both file paths
                            // were built earlier, so this only affects later uses of Directory and
                            // ContentDirectory, such as LoadContent.
                            _directory = innerText;
                            break;

                        case "reference":

                            // The type, kind and amount attributes must be present; for a missing
                            // one the indexer returns null and reading InnerText throws.
                            switch (element.Attributes["type"].InnerText.ToLower())
                            {
                                case "item":
                                    // An item reference overrides any earlier finishtype and sets
                                    // NeedsItemToFinish, so QuestMaster.Update will watch the
                                    // inventory for it.
                                    finishType = FinishCriterium.ItemToGet;

                                    string itemType = element.Attributes["kind"].InnerText;
                                    int amount = Convert.ToInt32(element.Attributes["amount"].InnerText);
                                    NeedsItemToFinish = true;

                                    // Matches kind against the lowercased names of KindOfItem
                                    // values below LAST_INDEX; e.g. kind "ring" with amount "2"
                                    // selects the member whose lowercased name is "ring" and sets
                                    // ItemAmountToGet to 2.
                                    for (int i = 0; i < (int)KindOfItem.LAST_INDEX; i++)
                                    {
                                        if (itemType == ((KindOfItem)i).ToString().ToLower())
                                        {
                                            referenceItem = (KindOfItem)i;
                                            ItemAmountToGet = amount;
                                        }
                                    }

                                    break;

                                case "object":
                                    finishType = FinishCriterium.UseObject;
                                    string objectType = element.Attributes["kind"].InnerText;

                                    // Scans the GameObjectType values up to and including
                                    // LAST_INDEX; a kind that matches none leaves referenceObject
                                    // unchanged.
                                    for (int i = 0; i <= (int)GameObjectType.LAST_INDEX; i++)
                                    {
                                        if (objectType == ((GameObjectType)i).ToString().ToLower())
                                        {
                                            referenceObject = (GameObjectType)i;
                                        }
                                    }
                                    break;

                                case "npc":
                                    finishType = FinishCriterium.TalkToNPC;
                                    // Compared case-sensitively against the exact KindOfNPC names.
                                    string referenceCharacter = element.Attributes["kind"].InnerText;


                                    for (int i = 0; i <= (int)KindOfNPC.LAST_INDEX; i++)
                                    {
                                        if (referenceCharacter == ((KindOfNPC)i).ToString())
                                        {
                                            referenceNPC = (KindOfNPC)i;
                                        }
                                    }
                                    break;

                                // A "usage" reference changes no fields.
                                case "usage":
                                    break;

                                default:
                                    throw new NotImplementedException();
                            }

                            break;

                        case "loan":
                            // Sets referenceItem and ItemAmountToGet like an item reference, but
                            // compares kind case-sensitively and does not touch finishType or
                            // NeedsItemToFinish.
                            string itemToLoan = element.Attributes["kind"].InnerText;
                            int itemAmount = Convert.ToInt32(element.Attributes["amount"].InnerText);

                            for (int i = 0; i < (int)KindOfItem.LAST_INDEX; i++)
                            {
                                if (itemToLoan == ((KindOfItem)i).ToString())
                                {
                                    referenceItem = (KindOfItem)i;
                                    ItemAmountToGet = itemAmount;
                                }
                            }
                            break;

                        default:
                            // Any element name not handled above aborts loading.
                            throw new Exception("Questeigenschaft wird nicht abgefangen!");
                    }
                }// end of foreach

            }// end of if hasChilds
            // Each line of dialogues.txt becomes one entry, in file order. A count other than 21
            // throws, and DialogueLines has already been replaced by then.
            DialogueLines = File.ReadAllLines(dialoguesFile);

            if (DialogueLines.Count() != DIALOGUES_COUNT)
            {
                throw new Exception("Corrupted file detected! >Quest dialogues<");
            }
        }

        #region *Quest Progression

        /// <summary>
        /// The only writer of _state; no transition is checked, so any state can follow any other.
        /// </summary>
        public void SwitchState(QuestState newState)
        {
            _state = newState;
        }

        /// <summary>
        /// Maps the option the player picked to a state change. Asking about the task makes it
        /// Known; declining or quitting fails it; accepting or repeating starts it; finishing
        /// completes it. needHelp, backLater, denieQuit and denieRepeat leave the state as it is.
        /// </summary>
        public void ReworkDialogueOptionForQuest(Level level, DialogueOptionIndex select)
        {
            switch (select)
            {
                case DialogueOptionIndex.whatIsTask:
                    SwitchState(QuestState.Known);
                    break;
                case DialogueOptionIndex.denieTask:
                case DialogueOptionIndex.QuitRunning:
                case DialogueOptionIndex.acceptQuit:
                    // OnFail already sets Failed; setting it again after the subclass hook keeps
                    // the quest Failed even if Fail_Individual changed the state.
                    OnFail(level);
                    this.SwitchState(QuestState.Failed);
                    break;

                case DialogueOptionIndex.acceptTask:
                case DialogueOptionIndex.acceptRepeat:
                    OnStart(level);
                    break;

                case DialogueOptionIndex.finishQuest:
                    OnDone(level);
                    break;
                    
                case DialogueOptionIndex.needHelp:
                    break;

                case DialogueOptionIndex.backLater:
                default:
                    break;
            }
        }

        /// <summary>
        /// Each On* method updates the state first, then posts a system message, then calls the
        /// subclass hook, so the hook sees the new state.
        /// </summary>
        private void OnStart(Level level)
        {
            SwitchState(QuestState.Running);

            MessageManager.Add(new SystemMessage(DisplayName, KindOfSystemMessage.QuestStartet));

            Start_Individual(level);
        }

        private void OnDone(Level level)
        {
            SwitchState(QuestState.Finished);

            // Also queues the shared quest-done sound, whose text is empty.
            DialogueMaster.AddSentenceToQue(QuestMaster.Dial_QuestDone);

            MessageManager.Add(new SystemMessage(DisplayName, KindOfSystemMessage.FinishedQuest));

            Done_Individual(level);
        }

        private void OnFail(Level level)
        { 
            SwitchState(QuestState.Failed);

            MessageManager.Add(new SystemMessage(DisplayName, KindOfSystemMessage.FailedQuest));
            
            Fail_Individual(level);
        }

        #endregion

        /// <summary>
        /// The reference NPC offers only the finish option, and only in states other than those
        /// listed, such as Running or ReadyToFinish; null tells the caller there is nothing to
        /// offer.
        /// </summary>
        public DialogueOption ReturnCurrentDialogueOptionsForReferenceNpc()
        {
            switch (this._state)
            {
                case QuestState.Waiting:
                case QuestState.New:
                case QuestState.Known:
                case QuestState.Finished:
                case QuestState.Failed:
                    return null;

                default:
                    break;
            }

            DialogueOption option = new DialogueOption(Dial_Finish().Text, Dial_Finish(), Dial_AcceptFinish(), this, DialogueOptionIndex.finishQuest);

            return option;
        }

        /// <summary>
        /// Builds the source NPC's menu from the state. New offers only the question about the
        /// task. Known offers accept, optional deny and help, and "later". Running and
        /// ReadyToFinish offer quitting. Finished and Failed offer a repeat request.
        /// </summary>
        public List<DialogueOption> ReturnCurrentDialogueOptionsForSourceNpc()
        {
            List<DialogueOption> options = new List<DialogueOption>();

            switch (this._state)
            {
                case QuestState.New:
                    options.Add(new DialogueOption(Dial_whatIsTask().Text, Dial_whatIsTask(), Dial_tellTask(), this, DialogueOptionIndex.whatIsTask));
                    break;

                case QuestState.Known:
                    options.Add(new DialogueOption(Dial_AcceptTask().Text, Dial_AcceptTask(), Dial_AcceptAccept(), this, DialogueOptionIndex.acceptTask));

                    // Mandatory quests never offer declining.
                    if(!HasToBeDone)
                        options.Add(new DialogueOption(Dial_DenieTask().Text, Dial_DenieTask(), Dial_AcceptDenie(), this, DialogueOptionIndex.denieTask));

                    if (HelpAvailable)
                        options.Add(new DialogueOption(Dial_NeedHelp().Text, Dial_NeedHelp(), Dial_tellHelp(), this, DialogueOptionIndex.needHelp));

                    options.Add(new DialogueOption(Dial_backLater().Text, Dial_backLater(), Dial_AcceptLater(), this, DialogueOptionIndex.backLater));
                    break;

                case QuestState.Running:

                    if (HelpAvailable)
                        options.Add(new DialogueOption(Dial_NeedHelp().Text, Dial_NeedHelp(), Dial_tellHelp(), this, DialogueOptionIndex.needHelp));

                    options.Add(new DialogueOption(Dial_backLater().Text, Dial_backLater(), Dial_AcceptLater(), this, DialogueOptionIndex.backLater));
                    Sentence runningQuitAnswer;
                    DialogueOptionIndex runningQuitIndex;
                    // For mandatory quests the quit option is still listed, but it is answered
                    // with the refusal line and denieQuit, which ReworkDialogueOptionForQuest
                    // ignores.
                    if (HasToBeDone)
                    {
                        runningQuitIndex = DialogueOptionIndex.denieQuit;
                        runningQuitAnswer = Dial_DenieQuit();
                    }
                    else
                    {
                        runningQuitIndex = DialogueOptionIndex.acceptQuit;
                        runningQuitAnswer = Dial_AcceptQuit();
                    }
                    options.Add(new DialogueOption(Dial_QuitRunning().Text, Dial_QuitRunning(), runningQuitAnswer, this, runningQuitIndex));

                    break;

                case QuestState.ReadyToFinish:
                    options.Add(new DialogueOption(Dial_Finish().Text, Dial_Finish(), Dial_AcceptFinish(), this, DialogueOptionIndex.finishQuest));

                    options.Add(new DialogueOption(Dial_backLater().Text, Dial_backLater(), Dial_AcceptLater(), this, DialogueOptionIndex.backLater));
                    Sentence readyQuitAnswer;
                    DialogueOptionIndex readyQuitIndex;
                    if (HasToBeDone)
                    {
                        readyQuitIndex = DialogueOptionIndex.denieQuit;
                        readyQuitAnswer = Dial_DenieQuit();
                    }
                    else
                    {
                        readyQuitIndex = DialogueOptionIndex.acceptQuit;
                        readyQuitAnswer = Dial_AcceptQuit();
                    }
                    options.Add(new DialogueOption(Dial_QuitRunning().Text, Dial_QuitRunning(), readyQuitAnswer, this, readyQuitIndex));
                    break;

                case QuestState.Finished:
                case QuestState.Failed:

                    Sentence repeatAnswer;
                    DialogueOptionIndex repeatIndex;

                    // Non-repeatable quests get the refusal answer with denieRepeat, which changes
                    // no state.
                    if (IsRepeatable)
                    {
                        repeatIndex = DialogueOptionIndex.acceptRepeat;
                        repeatAnswer = Dial_AcceptRepeat();
                    }
                    else
                    {
                        repeatIndex = DialogueOptionIndex.denieRepeat;
                        repeatAnswer = Dial_DenieRepeat();
                    }

                    options.Add(new DialogueOption(Dial_RepeatQuest().Text, Dial_RepeatQuest(), repeatAnswer, this, repeatIndex));
                    break;

                default:
                    // Waiting, or any state not listed above, throws.
                    throw new Exception("DialogueOption gefordert, trotz Queststate=Waiting!");
            }

            return options;
        }

        /// <summary>
        /// Per-quest behavior supplied by subclasses; Start_, Done_ and Fail_Individual run after
        /// the matching state change.
        /// </summary>
        public abstract void Introduction_Individual(Level level);
        public abstract void Start_Individual(Level level);
        public abstract void Done_Individual(Level level);
        public abstract void Fail_Individual(Level level);

        #endregion Methods
    }

    /// <summary>
    /// Static registry that owns every quest instance in allQuests, keyed by short lowercase names,
    /// and advances quest states from the player's situation.
    /// </summary>
    public static class QuestMaster
    {
        // Static Fields
        private static Microsoft.Xna.Framework.Audio.SoundEffect Sound_QuestDone;

        #region Questboard

        /// <summary>
        /// Builds a new Sentence with the level-done sound and empty text on each access;
        /// Sound_QuestDone stays unassigned until Initialize loads it.
        /// </summary>
        public static Sentence Dial_QuestDone
        {
            get
            {
                return new Sentence(Sound_QuestDone, "");
            }
        }

        /// <summary>
        ///  lädt die Fragenliste und fügt allen Fragen die anfangsZustände hinzu 
        /// inkl. SfX
        /// </summary>
        public static void Initialize(ContentManager content)
        {
            // haut natürlich alle Quest Instanzen raus!
            // diese müssen im anschluß noch mit den jeweiligen Werten geladen werden

            LoadAllQuests(content);

            // Quests whose ParentQuestName is the string "null" become New right away; all others
            // keep their initial state until Update promotes them.
            foreach (Quest q in allQuests.Values)
            {
                if (q.ParentQuestName == "null")
                {
                    q.SwitchState(QuestState.New);
                }
            }

            Sound_QuestDone = content.Load<SoundEffect>("Sounds/sfx/level_done");
        }

        #endregion

        #region HardLoaded Stuff
        //in Anbetracht fehlender Zeit eine kurzlösung
        private static void LoadAllQuests(ContentManager c)
        {
            // Dictionary.Add throws on a duplicate key, so a second call to Initialize throws
            // here. The lowercase keys are what the lowercased parentquest text refers to.
            allQuests.Add("moons_wizard", new Quest_Moonshine_For_Wizard(0, c));
            allQuests.Add("ring_girl", new Quest_Ring_For_Girl(1, c));
            allQuests.Add("use_focus", new Quest_Use_Focusgem(2, c));
            allQuests.Add("use_stand", new Quest_Use_Focusstand(3, c));
            allQuests.Add("heal_boy", new Quest_Heal_For_Boy(4, c));
            allQuests.Add("beer_wizard", new Quest_Beer_For_Wizard(5, c));
            allQuests.Add("leave_forest", new Quest_Leave_Island(6, c, "leave_forest"));
            allQuests.Add("leave_city", new Quest_Leave_Island(7, c, "leave_city"));
            allQuests.Add("leave_dungeon", new Quest_Leave_Island(8, c, "leave_dungeon"));
            allQuests.Add("leave_debug", new Quest_Leave_Island(9, c, "leave_debug"));

        }
        #endregion

        /// <summary>
        /// Allgemeines Update für Questmaster
        /// Bereitet alle Quests vor, schaltet von Waiting auf New, z.B. falls Item mitgeführt wird
        /// </summary>
        public static void Update(Player p)
        {
            // Bereite alle Quests vor
            // Im Moment wird nur auf itemtoget überprüft, ist das Item im Rucksack wird er geprüft ob FinishedQuest ist.
            foreach (Quest q in allQuests.Values)
            {

                // A running quest that needs items becomes ReadyToFinish once the carried count
                // reaches ItemAmountToGet; e.g. with an amount of 3, carrying 3 switches it and
                // carrying 2 does not.
                if (q.State == QuestState.Running)
                {

                    if (q.NeedsItemToFinish)
                    {
                        if (p.InvContainsItemAmount(q.referenceItem) >= q.ItemAmountToGet)
                        {
                            q.SwitchState(QuestState.ReadyToFinish);
                        }
                    }
                }
                else if (q.State == QuestState.Waiting)
                {
                    // Both promotion checks run for a Waiting quest, so either one is enough to
                    // make it New.
                    if (q.NeedsItemToBeReady)
                    {
                        if (p.InvContainsItemAt(q.referenceItem) > 0)
                        {
                            q.SwitchState(QuestState.New);
                        }
                    }
                    if (q.ParentQuestName != "null")
                    {
                        // Throws KeyNotFoundException if the parent name is not a registered key.
                        if (allQuests[q.ParentQuestName].State == q.NeededStateOfParentQuest)
                        {
                            q.SwitchState(QuestState.New);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Testet ob das Objekt für irgendeine Quest benötigt wird
        /// </summary>
        /// <param name="o">Objekt, mit dem der Spieler etwas tut</param>
        public static Quest ObjectIsReference(GameObject o)
        {
            // Returns the first quest, in dictionary enumeration order, that is finished by using
            // an object of this type, or null if there is none.
            foreach (Quest q in allQuests.Values)
            {
                if (q.finishType == FinishCriterium.UseObject && q.referenceObject == o.type)
                    return q;
            }

            return null;
        }

        /// <summary>
        /// Testet ob die Kreatur für irgendeine Quest relevant ist
        /// </summary>
        /// <param name="c">Char, mit dem der Spieler in Berührung kommt</param>
        public static bool NpcIsReferenceCharacter(NPC c)
        {
            // True when some quest targets this NPC type and is New or Running.
            foreach (Quest q in allQuests.Values)
            {
                if (q.referenceNPC == c.typeNPC)
                {
                    if (q.State == QuestState.New || q.State == QuestState.Running)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Drückt der Spieler die Taste für ein offenes Buch? Hier wird es passend gemacht
        /// </summary>
        public static void OpenQuestBook(Level level)
        {
            // Switches the player into quest book mode; CloseQuestBook restores whatever
            // lastBehaviorBeforeOverlay holds.
            level.Player.ChangeBehavior(PlayerBehavior.QuestBook);
        }

        public static void CloseQuestBook(Level level)
        {
            level.Player.ChangeBehavior(level.Player.lastBehaviorBeforeOverlay);
        }

        /// <summary>
        /// Testet ob eine Quest für einen NPC ausgegeben werden kann
        /// </summary>
        /// <returns>Die jeweilige offene Quest, falls ja, ansonsten null</returns>
        public static Quest NpcHasOpenQuests(NPC c)
        {
            // Returns the first quest from this NPC that is New, Known, ReadyToFinish or Running,
            // or Failed and repeatable. Quests in any other state, such as Finished or Waiting,
            // are skipped.
            foreach (Quest q in allQuests.Values)
            {
                if (q.source_NPC == c.typeNPC)
                {
                    switch (q.State)
                    {
                        case QuestState.New:
                        case QuestState.Known:
                        case QuestState.ReadyToFinish:
                        case QuestState.Running:
                            return q;

                        case QuestState.Failed:
                            if (q.IsRepeatable)
                                return q;
                            break;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Walks the quests in dictionary order and returns at the first hit. A source-NPC quest
        /// that is neither Waiting nor Finished yields its whole menu; otherwise a reference-NPC
        /// quest adds its finish option.
        /// </summary>
        public static List<DialogueOption> GetDialogueOptionsForNpc(NPC c, Player p)
        {
            List<DialogueOption> options = new List<DialogueOption>();

            foreach (Quest q in allQuests.Values)
            {
                if (q.State != QuestState.Waiting && q.State != QuestState.Finished &&  q.source_NPC == c.typeNPC)
                {
                    // && binds tighter than ||, so this reads as State > Waiting, or State <
                    // Finished together with IsRepeatable.
                    if (q.State > QuestState.Waiting || q.State < QuestState.Finished && q.IsRepeatable)
                    {
                        return q.ReturnCurrentDialogueOptionsForSourceNpc();
                    }
                }
                if (q.referenceNPC == c.typeNPC)
                {
                    if (q.referenceNPC == c.typeNPC)
                    {
                        options.Add(q.ReturnCurrentDialogueOptionsForReferenceNpc());
                        // A null from the reference side is removed at once, so the list is
                        // returned early only when it holds a real finish option.
                        options.Remove(null);
                        if (options.Count > 0)
                            return options;
                    }
                }
            }
            // An empty list when no quest offers anything for this NPC.
            return options;
        }

        /// <summary>
        /// Filled by LoadAllQuests; Update, the lookup methods and parent-quest resolution all read
        /// from it.
        /// </summary>
        static public Dictionary<string, Quest> allQuests = new Dictionary<string, Quest>();

    }
}
