/*
 * Represents one map tile and loads a level's description from the Level.xml file in the level's
 * folder under Content/Levels. MapObject stores a tile index. It turns that index into a pixel
 * position by multiplying by Global.tileSize, and it places an optional collider rectangle at that
 * position plus an offset. Callers can then ask which collider edge faces a given viewing
 * direction. XmlLoader keeps its result in static fields that its helpers share. It sends child
 * nodes that hold only text to the level-info parser, and other nodes to a parser that adds
 * characters, items and objects to the Level. It allocates the Level's tile array once both width
 * and height are known.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace RolePlaying
{
    public class MapObject
    {
        public KindOfMaptile typeOfObject;
        /// <summary>
        /// Stays 0 until SetGround is called, because no constructor sets it.
        /// </summary>
        private int ground;
        private Vector2 realPos;
        private Vector2 tileIdx;
        /// <summary>
        /// Only the size of coll is kept as given; its location is rewritten from realPos plus
        /// colliderOffset each time Collider is read.
        /// </summary>
        private Vector2 colliderOffset;
        private Rectangle coll;
        private Texture2D debTex;
        private String debMessage;

        /// <summary>
        /// The getter returns pixels, but the setter expects a tile index: each component is
        /// truncated to int and then scaled, so a tile of (3.7, 2) with a tileSize of 32 becomes
        /// (96, 64).
        /// </summary>
        public Vector2 RealPosition { get { return realPos; }
            set {
                int trnsX = (int)value.X * Global.tileSize;
                int trnsY = (int)value.Y * Global.tileSize;
                realPos = new Vector2(trnsX, trnsY);
            } }
        public Vector2 TileIndex { get { return tileIdx ; } set { tileIdx = value; } }
        /// <summary>
        /// Moves the stored rectangle to the current pixel position plus the offset before
        /// returning it; since Rectangle is a struct, callers get a copy. With an offset of (4, 8)
        /// at position (96, 64), the location becomes (100, 72).
        /// </summary>
        public Rectangle Collider { get {
            int trnsX = (int) (RealPosition.X + colliderOffset.X);
            int trnsY = (int) (RealPosition.Y + colliderOffset.Y);
            coll.Location = new Point(trnsX, trnsY);
            return coll;
        } }

        public void SetGround(int lvl)
        {
            ground = lvl;
        }
        public int GetGroundLevel()
        {
            return ground;
        }

        public Rectangle FormRectangle
        {
            get
            {
                int xPos = (int)RealPosition.X;
                int yPos = (int)RealPosition.Y;
                return new Rectangle(xPos, yPos, Global.tileSize, Global.tileSize);
            }
        }

        /// <summary>
        /// Returns the collider edge that someone looking in the given direction would hit. Looking
        /// left meets the right edge, and looking up meets the bottom edge. For a collider at (100,
        /// 72) sized 24x16, Left gives 124, Right 100, Up 88 and Down 72.
        /// </summary>
        public int GetFacingColliderBorder(FaceDirection view)
        {
            int retVal;
            // Objects built without a collider rectangle keep a zero-sized default, so they report
            // 0 for every direction.
            if (Collider.Size == Point.Zero)
            {
                retVal = 0;
            }
            else
            {
                switch (view)
                {
                    case FaceDirection.Left:
                        //Right border is left border plus width
                        retVal = Collider.Location.X + Collider.Width;
                        break;
                    case FaceDirection.Right:
                        //left border
                        retVal = Collider.Location.X;
                        break;
                    case FaceDirection.Up:
                        //Bottom is top border  plus Height
                        retVal = Collider.Location.Y + Collider.Height;
                        break;
                    case FaceDirection.Down:
                        //Top border
                        retVal = Collider.Location.Y;
                        break;
                    // Reached for LAST_INDEX or any value cast from outside the enum.
                    default:
                        throw new Exception("Wie konnten wir hier landen? Unzulässige Blickrichtung erkannt!");
                }
            }
            return retVal;
        }

        public Texture2D debugTexture()
        {
            return debTex;
        }
        public String debugText()
        {
            return debMessage;
        }

        public MapObject(KindOfMaptile objectType, Vector2 TileIdx, Rectangle ColliderRectangle, Vector2 ColliderOffset, Texture2D debugTexture, String debugMessage) 
        {
            typeOfObject = objectType;
            TileIndex = TileIdx;
            RealPosition = TileIdx;
            colliderOffset = ColliderOffset;
            coll = ColliderRectangle;
            debMessage = debugMessage;
            debTex = debugTexture;
        }
        /// <summary>
        /// Leaves coll at its default, so Collider has zero size and GetFacingColliderBorder
        /// returns 0.
        /// </summary>
        public MapObject(KindOfMaptile objectType, Vector2 TileIdx, Texture2D debugTexture, String debugMessage)
        {
            typeOfObject = objectType;
            TileIndex = TileIdx;
            RealPosition = TileIdx;
            debMessage = debugMessage;
            debTex = debugTexture;
        }

        /// <summary>
        /// Sets only the position, so typeOfObject is Ground (the enum's 0 value), TileIndex is the
        /// zero vector and the debug data is null.
        /// </summary>
        public MapObject(Vector2 TileIdx)
        {
            RealPosition = TileIdx;
        }
    }
    public static class XmlLoader
    {
        /// <summary>
        /// Replaces the shared static info and file on every call, so the parse helpers may only
        /// run inside this call, which fills and returns info.
        /// </summary>
        public static LevelInfo ReadLevelInfoFromXmlFile(Level level)
        {
            info = new LevelInfo();
            file = new System.Xml.XmlDocument();
            // A null resolver stops XmlDocument from fetching external resources such as DTDs
            // while loading.
            file.XmlResolver = null;
            String filename = "Content/Levels/" + level.LevelName + "/Level.xml";
            file.Load(filename);
            System.Xml.XmlNodeList levelNodes = file.DocumentElement.ChildNodes;

            #region Load xml
            if (levelNodes != null)
            {
                foreach (System.Xml.XmlNode levelNode in levelNodes)
                {
                    // A child node with several children, or whose single child is an element
                    // (text nodes have null Attributes), holds level content. A node with no
                    // children also goes here and adds nothing.
                    if (levelNode.ChildNodes.Count > 1)
                    {
                        ParseMultiNode_Level(levelNode, level);
                    }
                    else
                    {
                        if (levelNode.FirstChild == null || levelNode.FirstChild.Attributes != null)
                        {
                            ParseMultiNode_Level(levelNode, level);
                        }
                        else
                        {
                            // Reached only when the single child is a text node, as in a width or
                            // name entry.
                            ParseSingleNode_Level(levelNode, level);
                        }
                    }
                }
            #endregion
            }
            return info;
        }
        /// <summary>
        /// Maps lowercase type names to item instances that carry the given amount; matching is
        /// case-sensitive, and any other name throws.
        /// </summary>
        public static Item ItemFromXml(String type, int amount, Level level)
        {
            switch (type)
            {
                case "gem":
                    return new Gem(level, amount);
                case "beer":
                    return new Beer(level, amount);
                case "oldring":
                    return new OldRing(level, amount);
                case "focusgem":
                    return new FocusGem(level, amount);
                case "manapotion":
                    return new ManaPotion(level, amount);
                case "managem":
                    return new ManaGem(level, amount);
                case "healpotion":
                    return new HealPoiton(level, amount);
                case "techjunk":
                    return new TechJunk(level, amount);
                default:
                    throw new Exception(String.Format("Item {0} wird nicht aus XML-Datei abgefangen !", type));
            }
        }
        static LevelInfo info;
        static System.Xml.XmlDocument file;
        /// <summary>
        /// Ruft die Daten eines Xml-Knotens entsprechend seines Namens und aller Subknoten ab
        /// </summary>
        /// <param name="node">Knoten, von welchem aus rekursiv die Daten abgerufen werden </param>
        private static void ParseMultiNode_Level(System.Xml.XmlNode node, Level level)
        {
            // Reads only the direct children of node; Item and Object entries both go through
            // GameObject.NewFromLevelXml.
            System.Xml.XmlNodeList nodes = node.ChildNodes;
            foreach (System.Xml.XmlNode curNode in nodes)
            {
                switch (curNode.Name)
                {
                    case "Character":
                        level.charactersInThisLevel.Add(NPC.NewFromXml(curNode.Attributes, level)); 
                        break;
                    case "Item":
                    case "Object":
                        level.objectsInThisLevel.Add(GameObject.NewFromLevelXml(curNode, level));
                        break;
                    case "Start":
                        // A Start entry needs a position attribute; without it the indexer yields
                        // null and reading InnerText throws.
                        level.LoadStartTile(Global.GetPositionFromXml(curNode.Attributes["position"].InnerText));
                        break;
                    // End, Stair and unknown entries are skipped without error.
                    case "End":
                        break;
                    case "Stair":
                        break;
                    default:
                        break;
                }
            }
        }
        private enum XmlNodeType
        {
            Character,
            Item,
            Point,
            Teleporter,
            Stairs,
            Object,
            Chest,
            LAST_INDEX
        }
        /// <summary>
        /// Any node name outside the six cases throws, and Convert.ToInt32 throws on non-numeric
        /// text for height, width and index.
        /// </summary>
        private  static void ParseSingleNode_Level(System.Xml.XmlNode node, Level level)
        {
            switch (node.Name)
            {
                case "name":
                    info.displayString = node.InnerText;
                    break;
                case "foldername":
                    info.folderName = node.InnerText;
                    break;
                case "version":
                    info.version = node.InnerText;
                    break;
                case "height":
                    info.tileCountY = Convert.ToInt32(node.InnerText);
                    // Width and height may come in either order, and the array is allocated by
                    // whichever arrives second. For width 20 followed by height 15, a 20x15 array
                    // is created when height is read.
                    if (info.tileCountX != 0)
                    {
                        level.tiles = new MapObject[info.tileCountX, info.tileCountY];
                    }
                    break;
                case "width":
                    info.tileCountX = Convert.ToInt32(node.InnerText);
                    if (info.tileCountY != 0)
                    {
                        level.tiles = new MapObject[info.tileCountX, info.tileCountY];
                    }
                    break;
                case "index":
                    info.lvlIndex = Convert.ToInt32(node.InnerText);
                    break;
                default:                   
                    throw new Exception("Wie konnten wir hier landen? - Falsches Argument in XML-Datei!");
            }
        }

        
        /// <summary>
        /// Returns a new, empty dictionary on every call.
        /// </summary>
        public static Dictionary<String, String> GetNodes()
        {
            Dictionary<String, String> values = new Dictionary<string,string>();


            return values;
        }

    }
}
