/*
 * Base for every item kind. Each subclass constructor sets Level, Count and type, then calls
 * LoadContent. LoadContent reads the item's settings from an XML file named after the kind, then
 * loads a texture and, when the item has its own folder, a use sound. UseItem applies the shared
 * rules for usable and edible items, and calls the subclass's UsedItem only for items that are
 * usable but not edible. The kind decides every content path, so it must be set before LoadContent
 * runs.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Input;

namespace RolePlaying
{
    public abstract class Item
    {
        public Texture2D texture;
        public Animation animation;
        public AnimationPlayer sprite;

        /// <summary>
        /// This decides both file paths. For example, KindOfItem.Gem gives Content/Items/Gem for
        /// the XML and Items/Gem for the folder check and content loads.
        /// </summary>
        public KindOfItem type;
        /// <summary>
        /// This is set only when LoadContent finds the item's folder. Otherwise HasNoUseSound is
        /// true and UseItem skips the sound.
        /// </summary>
        public Sentence useSound { get; set; }
        public Level Level;

        public string ContentFileName
        {
            get { return String.Format("Content/Items/{0}", type.ToString()); }
        }
        public string FileName
        {
            get { return String.Format("Items/{0}", type.ToString()); }
        }
        public int HP { get; private set; }
        public int MP { get; private set; }
        public int SellValue { get; private set; }
        /// <summary>
        /// Only set for keys. GetDescriptionFromKeyIndex matches it to pick a description.
        /// </summary>
        public int KeyID { get; set; }
        public string Name { get; private set; }
        public string Description { get; private set; }
        /// <summary>
        /// Stack size given by the subclass constructor. Key always uses 1.
        /// </summary>
        public int Count { get; set; }
        public bool Tradeable { get; private set; }
        public bool Usable { get; private set; }
        public bool Eatable { get; private set; }
        public bool ImportantQuestItem { get; private set; }
        public bool DestroyAtUsage { get; private set; }
        private bool HasNoUseSound { get; set; }

        public abstract void UsedItem(Player actor, GameTime gameTime);

        internal void LoadContent()
        {
            // Settings are read first, so a missing XML file or an unknown element throws before
            // any texture loads.
            ReadXmlFile();

            // A folder at the relative path Items/<kind> selects the item's own assets, <kind>_tex
            // and <kind>_use. Without that folder, the texture comes from Tiles/Items/<kind> and
            // no use sound is created.
            if (Directory.Exists(FileName))
            {
                texture = Level.Content.Load<Texture2D>(FileName + "_tex"); ;
                useSound = new Sentence(this.Level.Content.Load<SoundEffect>(FileName + "_use"), "");
            }
            else
            {
                HasNoUseSound = true;
                texture = Level.Content.Load<Texture2D>("Tiles/Items/" + type.ToString());
            }
        }

        internal void GetDescriptionFromKeyIndex(int index)
        {
            // Only IDs 123 and 456 have a text here. Any other ID keeps the description read from
            // XML.
            switch (index)
            {
                case 123:
                    Description = "Ein alter Schlüssel...";
                    break;
                case 456:
                    Description = "Ein von Salz zerfressener Schlüssel";
                    break;
                default:
                    break;
            }
        }

        private void ReadXmlFile()
        {
            XmlDocument doc = new XmlDocument();
            // With no resolver, external DTDs and entities referenced by the file are not fetched
            // during Load.
            doc.XmlResolver = null;
            doc.Load(ContentFileName + ".xml");

            // Index 1 skips the first top-level node, which in a file that opens with an XML
            // declaration is that declaration, leaving the root element.
            XmlNode mainNode = doc.ChildNodes[1];

            if (mainNode.HasChildNodes)
            {
                XmlNodeList nodeList = mainNode.ChildNodes;
                foreach (XmlNode n in nodeList)
                {
                    String input = n.InnerText;
                    // Names are compared in lowercase, so Name and NAME both match. Values pass
                    // through Convert, so text like True or 12 parses and malformed text throws
                    // FormatException.
                    switch (n.Name.ToLower())
                    {
                        case "canbeused":
                            Usable = Convert.ToBoolean(input);
                            break;
                        case "iseatable":
                            Eatable = Convert.ToBoolean(input);
                            break;
                        case "name":
                            Name = input;
                            break;
                        case "description":
                            Description = input;
                            break;
                        case "sellvalue":
                            SellValue = Convert.ToInt32(input);
                            break;
                        case "hp":
                            HP = Convert.ToInt32(input);
                            break;
                        case "mp":
                            MP = Convert.ToInt32(input);
                            break;
                        case "istradeable":
                            Tradeable = Convert.ToBoolean(input);
                            break;
                        case "destroyatuse":
                            DestroyAtUsage = Convert.ToBoolean(input);
                            break;
                        case "isquestitem":
                            ImportantQuestItem = Convert.ToBoolean(input);
                            break;
                        // Accepted and ignored, so this element doesn't reach the default throw.
                        case "isanimated":
                            break;
                        default:
                            // Any other element name stops loading with an exception, so a new
                            // setting in the XML needs a case here.
                            throw new Exception("Item-Setting wird nicht abgefangen!");
                    }
                }
            }
        }

        public void UseItem(GameTime gameTime, Player actor)
        {
            // Items that are neither usable nor edible only queue the player's missing-knowledge
            // line.
            if (Usable || Eatable)
            {
                if (DestroyAtUsage)
                {
                    // Removes one unit of this kind from the player by type before any effect is
                    // applied.
                    actor.RemoveItem(type, 1);
                }

                if (!HasNoUseSound)
                {
                    DialogueMaster.AddSentenceToQue(useSound);
                }

                // Edible takes priority: an item marked both edible and usable gets the swallow
                // line and its XML HP and MP, and its UsedItem never runs. For example, hp 20 and
                // mp 0 add 20 health and 0 mana.
                if (Eatable)
                {
                    DialogueMaster.AddSentenceToQue(actor.Dial_Swallow());
                    actor.AddHealth(HP);
                    actor.AddMana(MP);
                    
                }
                else if (Usable)
                {
                    UsedItem(actor, gameTime);
                }
            }
            else
            {
                DialogueMaster.AddSentenceToQue(actor.Dial_MissingKnowledge);
            }
        }

        /// <summary>
        /// Tint for the item, white unless a subclass sets another, as Gem does.
        /// </summary>
        public Color Color = Color.White;
    }
}
