/*
 * Builds one playable level from a tile-code text stream and a height stream, whose sizes come
 * from level info read from XML, then keeps the level's items, objects, bullets and NPCs and
 * drives them each frame. The constructor has a fixed order: level info first, then tiles, then
 * heights written into those tiles, then layer textures, then Initialize, which hands the player a
 * gem. Update runs the player, NPCs, bullets and objects in turn, then tests the exit. The draw
 * methods split the scene into passes: back objects and NPCs, then the player and front entities,
 * lower bullets, and finally the hide layer with NPC names.
 */
#region Using Statements
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using RolePlaying;
#endregion

namespace RolePlaying
{
    /// <summary>
    /// A uniform grid of tiles with collections of items, objects and characters.
    /// The level owns the player and controls the game's win and lose
    /// conditions.
    /// </summary>
    public class Level : IDisposable
    {
        // Physical structure of the level.
        public MapObject[,] tiles = new MapObject[100, 100];
        /// <summary>
        /// Read in the constructor from XML and supplies tileCountX, tileCountY, folderName and
        /// displayString; both file loaders size and validate their work from it, so it must be set
        /// before either runs.
        /// </summary>
        public LevelInfo lvlInfo;

        // Entities in the level.
        public List<Item> itemsInThisLevel = new List<Item>();
        /// <summary>
        /// Updated every frame, and drawn in two passes split by ShalDrawInFrontOfPlayer;
        /// ActivateObject and RemoveGameObject act on this list.
        /// </summary>
        public List<GameObject> objectsInThisLevel = new List<GameObject>();
        /// <summary>
        /// UpdateBullets removes a bullet as soon as it hits the player or reports isDestroyed.
        /// </summary>
        public List<Bullet> bulletsInThisLevel = new List<Bullet>();
        /// <summary>
        /// Searched by GetNpcFromIndex, tested for player contact in UpdateNPCs, and drawn in two
        /// passes plus a name pass.
        /// </summary>
        public List<NPC> charactersInThisLevel = new List<NPC>();

        //hud
        public SpriteFont hudFont;

        /// <summary>
        /// Pixel point at the bottom centre of the start tile's form rectangle, moved down 10
        /// pixels when the player is created there.
        /// </summary>
        private Vector2 start_position;

        /// <summary>
        /// Sentinel meaning no exit has been registered; LoadExitTile compares against it to reject
        /// a second exit.
        /// </summary>
        private static readonly Point InvalidPosition = new Point(-1, -1);

        /// <summary>
        /// Pixel point that the living player's bounding rectangle must contain for Update to call
        /// OnExitReached.
        /// </summary>
        private Point exit = InvalidPosition;

        /// <summary>
        /// When true, Update calls OnExitReached wherever the player stands, as long as the
        /// inventory is not open.
        /// </summary>
        public bool ShallExitLevel { get; set; }

        /// <summary>
        /// Set by LoadExitTile to the kind of exit it was given.
        /// </summary>
        public KindOfExit ExitType { get; set; }
        /// <summary>
        /// Read-only view of the player field, which only LoadStartTile assigns, and only while it
        /// is still null.
        /// </summary>
        public Player Player { get { return player; } }

        private Player player;

        /// <summary>
        /// Becomes true in OnExitReached; nothing in this class sets it back to false.
        /// </summary>
        public bool ReachedExit { get { return reachedExit; } }

        private bool reachedExit;

        public string LevelName { get; set; }

        /// <summary>
        /// Each level has its own ContentManager rooted at "Content", so Dispose unloads only what
        /// was loaded through this level.
        /// </summary>
        public ContentManager Content { get { return content; } }

        private ContentManager content;

        #region LOADING

        private const int PointsPerSecond = 5;

        public Animation fireAnimation;
        /// <summary>
        /// Looping animation built in the constructor with a frame time of 0.3 seconds.
        /// </summary>
        public Animation teleport_inlet;
        private AnimationPlayer fireSprite;

        public Vector2 teleportA;
        public Vector2 teleportB;
        public Vector2 teleportC;
        public Vector2 teleportD;

        /// <summary>
        /// The streams are consumed and closed by the loaders, because each loader wraps its stream
        /// in a StreamReader inside a using block.
        /// </summary>
        public Level(IServiceProvider serviceProvider, Stream fileStream, Stream heightStream, string levelName, int levelIndex, Camera _cam)
        {
            // Created before anything else because every texture load below goes through this
            // manager.
            content = new ContentManager(serviceProvider, "Content");
            LevelName = levelName;

            //Laden
            lvlInfo = XmlLoader.ReadLevelInfoFromXmlFile(this);
            // Tiles load before heights, because LoadHeightFile writes into the MapObjects this
            // call creates; both loaders take their sizes from lvlInfo, which was read just above.
            LoadTilesFromFile(fileStream);
            LoadHeightFile(heightStream);

            // Asset paths are relative to the Content root set on the manager.
            teleport_inlet = new Animation(Content.Load<Texture2D>("Sprites/Effects/fackel"), 0.3f, true);

            // Global.layers is shared static storage, so building a level overwrites slots 0, 1,
            // 3, 4 and 6, while slots 2 and 5 are left as they were; for a folderName of "forest"
            // this slot gets "Tiles/Levels/forest/back".
            Global.layers[0] = Content.Load<Texture2D>("Tiles/Levels/" + lvlInfo.folderName + "/back");
            Global.layers[1] = Content.Load<Texture2D>("Tiles/Levels/" + lvlInfo.folderName + "/ground");
            Global.layers[3] = Content.Load<Texture2D>("Tiles/Levels/" + lvlInfo.folderName + "/player");
            Global.layers[4] = Content.Load<Texture2D>("Tiles/Levels/" + lvlInfo.folderName + "/hide");
            Global.layers[6] = Content.Load<Texture2D>("Tiles/Levels/" + lvlInfo.folderName + "/HUD");

            // Runs last because it adds to the player's inventory, and the player has to exist by
            // then.
            Initialize();
        }

        /// <summary>
        /// Unloading the manager also releases the layer textures it loaded into Global.layers, so
        /// those slots must be reloaded before anything draws them again.
        /// </summary>
        public void Dispose()
        {
            Content.Unload();
        }

        /// <summary>
        /// Reads one row per line, each holding space-separated integers, one per column, and
        /// passes each value to SetGround on the tile already at that position. For example, with
        /// tileCountX = 3 the line "0 1 2" sets grounds 0, 1 and 2 on tiles (0,y), (1,y) and (2,y).
        /// A non-numeric token makes Convert.ToInt32 throw.
        /// </summary>
        public void LoadHeightFile(Stream fileStream)
        {
            string[,] rowsParsed = new string[lvlInfo.tileCountX, lvlInfo.tileCountX];
            using (var reader = new StreamReader(fileStream))
            {
                string line = reader.ReadLine();
                int x = 0;
                int y = 0;
                while (line != null)
                {
                    // Splits on single spaces, so doubled or trailing spaces add empty entries,
                    // which change the count checked below or fail to convert.
                    var tileTypes = line.Split(' ');
                    if (lvlInfo.tileCountX != tileTypes.Length)
                        throw new Exception(string.Format("The height file of the level {0} is damaged.", lvlInfo.displayString));

                    x = 0;
                    for (; x < lvlInfo.tileCountX; x++)
                    {
                        tiles[x, y].SetGround(Convert.ToInt32(tileTypes[x]));
                    }

                    line = reader.ReadLine();
                    // The row index advances once per line, with no check against tileCountY.
                    y++;
                }
            }
        }

        /// <summary>
        /// Gives the player a LevelGem bound to this level, created with the argument 1.
        /// </summary>
        public void Initialize()
        {
            player.AddToInventory(new LevelGem(this, 1));
        }

        /// <summary>
        /// Loads a tile map from a text file.  The file is assumed to be correct.
        /// </summary>
        public void LoadTilesFromFile(Stream fileStream)
        {
            // Holds the raw codes indexed [x, y], so every line passes the width check before any
            // tile is built.
            string[,] rowsParsed = new string[lvlInfo.tileCountX, lvlInfo.tileCountY];
            using (var reader = new StreamReader(fileStream))
            {
                string line = reader.ReadLine();
                int x = 0;
                int y = 0;
                while (line != null)
                {
                    var tileTypes = line.Split(' ');
                    // Each line must have exactly tileCountX codes; for example, a 4-code line in
                    // a 5-wide level throws and names the level by its displayString.
                    if (lvlInfo.tileCountX != tileTypes.Length)
                        throw new Exception(string.Format("The tiles file of the level {0} is damaged.", lvlInfo.displayString));

                    x = 0;
                    while (x < lvlInfo.tileCountX)
                    {
                        rowsParsed[x, y] = tileTypes[x];
                        x++;
                    }

                    line = reader.ReadLine();
                    y++;
                }
                // Replaces the initial 100×100 array with one sized exactly to the level.
                tiles = new MapObject[lvlInfo.tileCountX, lvlInfo.tileCountY];

                for (int _y = 0; _y < lvlInfo.tileCountY; _y++)
                {
                    for (int _x = 0; _x < lvlInfo.tileCountX; _x++)
                    {
                        string tileType = rowsParsed[_x, _y];
                        // Each code is turned into a MapObject here, and an unknown code throws
                        // from LoadBorderTile, which ends the whole load.
                        tiles[_x, _y] = LoadTileFromIndex(tileType, _x, _y);
                    }
                }
            }
            // Only LoadStartTile creates the player, so the load fails here if no player exists
            // once the grid is built.
            if (Player == null) throw new NotSupportedException("A level must have a starting point.");
        }

        /// <summary>
        /// Maps "0000" to passable ground and sends every other code to LoadBorderTile.
        /// </summary>
        private MapObject LoadTileFromIndex(string tileType, int x, int y)
        {
            switch (tileType)
            {

                //Passierbar
                case "0000":
                    return LoadPassableTextureBlock(x, y, KindOfMaptile.Ground);

                //Don't know what to do!
                default: return LoadBorderTile(x, y, tileType);
            }
        }

        /// <summary>
        /// posi is given in tile units; casting it to int truncates, so (2.7, 3.0) replaces tile
        /// (2, 3) with a Start tile.
        /// </summary>
        public void LoadStartTile(Vector2 posi)
        {
            int x = (int)posi.X;
            int y = (int)posi.Y;
            MapObject temp = new MapObject(KindOfMaptile.Start, posi, null, "Start");
            start_position = temp.FormRectangle.GetBottomCenter();

            if (Player == null)
            {
                // The 10-pixel shift is applied only when the player is created; start_position
                // keeps the shifted value.
                start_position += new Vector2(0, 10);
                player = new Player(this, start_position);
            }

            // The Start tile overwrites whatever tile was stored at this cell.
            tiles[x, y] = temp;
        }

        /// <summary>
        /// Records the exit kind, builds an "Exit" MapObject, and stores the bottom centre of its
        /// form rectangle as the exit point.
        /// </summary>
        private MapObject LoadExitTile(int x, int y, KindOfExit type)
        {
            ExitType = type;
            Rectangle rec = new Rectangle();
            MapObject temp = new MapObject(KindOfMaptile.Start, new Vector2(0, 0), null, "Exit");
            // Pixel coordinates of the tile's top-left corner; with a tile size of 64, tile (3, 2)
            // gives (192, 128).
            int left = x * Global.tileSize;
            int top = y * Global.tileSize;
            switch (type)
            {
                case KindOfExit.Teleport:
                    rec = new Rectangle(left, top, 64, 24);
                    break;
                case KindOfExit.Marker:
                    rec = new Rectangle(left + 16, top + 16, 32, 32);
                    break;
            }

            // A level holds exactly one exit, since exit keeps the sentinel only until the first
            // exit is stored.
            if (exit != InvalidPosition)
                throw new NotSupportedException("A level may only have one exit.");

            // Converted to a Point, because Update tests it with Rectangle.Contains.
            exit = temp.FormRectangle.GetBottomCenter().ToPoint();

            return temp;
        }

        /// <summary>
        /// Loads a tile with passable behavior with an optional texture to render
        /// </summary>
        private MapObject LoadPassableTextureBlock(int x, int y, KindOfMaptile type)
        {
            // Ground tiles take the player's tex64 texture, so this reads a field of player.
            return new MapObject(type, new Vector2(x, y), player.tex64, "Ground");
        }

        /// <summary>
        /// Loads a tile with Border behavior with an optional texture to render.
        /// </summary>
        public MapObject LoadBorderTile(int x, int y, string tileType)
        {
            //Einzige Texturenliste die eine Verwendung vorraussetzt (alle referenzieren auf dieselbe spritesheet)
            Texture2D renderedTexture = player.tex64;
            // Every named case assigns a collision rectangle, and the default case throws, so no
            // border leaves here with an empty collider.
            Rectangle collision = new Rectangle();
            // The offset places the collision rectangle inside the 64×64 tile; it stays zero for
            // borders that start at the tile's top-left corner.
            Vector2 offsetVector = Vector2.Zero;

            // Edge codes pair a side (LB, RB, DB, BT) with the thickness in pixels. For the corner
            // codes, the digit 6 stands for 16 and 3 for 32, first for width and then for height,
            // so "TL63" gives a 16×32 rectangle.
            switch (tileType)
            {
                //Links
                case "LB16":
                    // Left borders keep a zero offset because they start at the tile's left edge;
                    // LB16, LB32 and LB52 share the left32 texture.
                    renderedTexture = player.left32;
                    offsetVector = new Vector2(0, 0);
                    collision = new Rectangle(0, 0, 16, 64);
                    break;
                case "LB32":
                    renderedTexture = player.left32;
                    offsetVector = new Vector2(0, 0);
                    collision = new Rectangle(0, 0, 32, 64);
                    break;
                case "LB40":
                    renderedTexture = player.left40;
                    offsetVector = new Vector2(0, 0);
                    collision = new Rectangle(0, 0, 40, 64);
                    break;
                case "LB52":
                    renderedTexture = player.left32;
                    offsetVector = new Vector2(0, 0);
                    collision = new Rectangle(0, 0, 52, 64);
                    break;


                //Rechts
                case "RB16":
                    // Right borders are pushed to the right edge, with offset x equal to 64 minus
                    // the width; for example, RB16 gets 48, so it spans pixels 48 to 64.
                    renderedTexture = player.right32;
                    offsetVector = new Vector2(48, 0);
                    collision = new Rectangle(0, 0, 16, 64);
                    break;

                case "RB32":
                    renderedTexture = player.right32;
                    offsetVector = new Vector2(32, 0);
                    collision = new Rectangle(0, 0, 32, 64);
                    break;

                case "RB40":
                    renderedTexture = player.right40;
                    offsetVector = new Vector2(24, 0);
                    collision = new Rectangle(0, 0, 40, 64);
                    break;

                case "RB52":
                    renderedTexture = player.right32;
                    offsetVector = new Vector2(12, 0);
                    collision = new Rectangle(0, 0, 52, 64);
                    break;

                //Unten:
                case "DB16":
                    // Bottom borders use offset y equal to 64 minus the height; for example, DB40
                    // gets 24, so it covers pixels 24 to 64.
                    renderedTexture = player.down16;
                    offsetVector = new Vector2(0, 48);
                    collision = new Rectangle(0, 0, 64, 16);
                    break;

                case "DB32":
                    renderedTexture = player.down32;
                    offsetVector = new Vector2(0, 32);
                    collision = new Rectangle(0, 0, 64, 32);
                    break;

                case "DB40":
                    renderedTexture = player.down32;
                    offsetVector = new Vector2(0, 24);
                    collision = new Rectangle(0, 0, 64, 40);
                    break;

                case "DB52":
                    renderedTexture = player.down52;
                    offsetVector = new Vector2(0, 12);
                    collision = new Rectangle(0, 0, 64, 52);
                    break;

                //Oben:
                case "BT16":
                    // Top borders need no offset because the rectangle begins at the tile's top
                    // edge; all four use top32.
                    renderedTexture = player.top32;
                    collision = new Rectangle(0, 0, 64, 16);
                    break;
                case "BT24":
                    renderedTexture = player.top32;
                    collision = new Rectangle(0, 0, 64, 24);
                    break;

                case "BT32":
                    renderedTexture = player.top32;
                    collision = new Rectangle(0, 0, 64, 32);
                    break;
                case "BT40":
                    renderedTexture = player.top32;
                    collision = new Rectangle(0, 0, 64, 40);
                    break;

                //Ecken
                //Links oben spitz = outerBorder
                // Type 1: 0-16 -> case 0 // Type 2: 32-32 -> case 2
                case "TL66":
                    // Corner cases set no texture, so they keep the default tex64.
                    offsetVector = new Vector2(0, 0);
                    collision = new Rectangle(0, 0, 16, 16);
                    break;
                case "TL63":
                    offsetVector = new Vector2(0, 0);
                    collision = new Rectangle(0, 0, 16, 32);
                    break;
                case "TL36":
                    offsetVector = new Vector2(0, 0);
                    collision = new Rectangle(0, 0, 32, 16);
                    break;
                case "TL33":
                    offsetVector = new Vector2(0, 0);
                    collision = new Rectangle(0, 0, 32, 32);
                    break;

                //Rechts oben spitz
                case "TR66":
                    // Top-right corners shift by 64 minus the width; for example, TR36 is 32 wide
                    // and gets x = 32.
                    offsetVector = new Vector2(48, 0);
                    collision = new Rectangle(0, 0, 16, 16);
                    break;
                case "TR63":
                    offsetVector = new Vector2(48, 0);
                    collision = new Rectangle(0, 0, 16, 32);
                    break;
                case "TR36":
                    offsetVector = new Vector2(32, 0);
                    collision = new Rectangle(0, 0, 32, 16);
                    break;
                case "TR33":
                    offsetVector = new Vector2(32, 0);
                    collision = new Rectangle(0, 0, 32, 32);
                    break;

                //Unten rechts spitz
                case "DR66":
                    // Bottom-right corners shift on both axes; for example, DR63 is 16×32 and gets
                    // (64−16, 64−32) = (48, 32).
                    offsetVector = new Vector2(48, 48);
                    collision = new Rectangle(0, 0, 16, 16);
                    break;
                case "DR63":
                    offsetVector = new Vector2(48, 32);
                    collision = new Rectangle(0, 0, 16, 32);
                    break;
                case "DR36":
                    offsetVector = new Vector2(32, 48);
                    collision = new Rectangle(0, 0, 32, 16);
                    break;
                case "DR33":
                    offsetVector = new Vector2(32, 32);
                    collision = new Rectangle(0, 0, 32, 32);
                    break;

                //Unten links spitz
                case "DL66":
                    // Bottom-left corners shift only on y, by 64 minus the height; for example,
                    // DL36 is 16 high and gets y = 48.
                    offsetVector = new Vector2(0, 48);
                    collision = new Rectangle(0, 0, 16, 16);
                    break;
                case "DL63":
                    offsetVector = new Vector2(0, 32);
                    collision = new Rectangle(0, 0, 16, 32);
                    break;
                case "DL36":
                    offsetVector = new Vector2(0, 48);
                    collision = new Rectangle(0, 0, 32, 16);
                    break;

                case "DL33":
                    offsetVector = new Vector2(0, 32);
                    collision = new Rectangle(0, 0, 32, 32);
                    break;

                //Baum
                case "TREE":
                    // TREE and TRES both start 16 pixels in and are 32 high, but are 32 and 48
                    // wide.
                    renderedTexture = player.left40;
                    offsetVector = new Vector2(16, 0);
                    collision = new Rectangle(0, 0, 32, 32);
                    break;

                case "TRES":
                    renderedTexture = player.left40;
                    offsetVector = new Vector2(16, 0);
                    collision = new Rectangle(0, 0, 48, 32);
                    break;

                case "BORD":
                    // A full-tile collider; GetKindOfObjectAt also returns this code for
                    // coordinates outside the grid.
                    collision = new Rectangle(0, 0, 64, 64);
                    break;

                case "FENC":
                    // 20 + 24 + 20 = 64, so the fence collider sits in the horizontal middle of
                    // the tile.
                    offsetVector = new Vector2(20, 0);
                    collision = new Rectangle(0, 0, 24, 64);
                    break;

                case "FETO":
                    // Covers x from 16 to 40 and y from 32 to 64, which is the lower half of the
                    // tile.
                    offsetVector = new Vector2(16, 32);
                    collision = new Rectangle(0, 0, 24, 32);
                    break;


                //#Fehlermeldung:
                default:
                    // Because LoadTileFromIndex sends every non-ground code here, any unlisted
                    // code stops the level from loading.
                    throw new Exception("Unknown border type: " + tileType);
            }

            // The collision size and offset are passed separately, together with the tile
            // coordinates.
            return new MapObject(KindOfMaptile.Border, new Vector2(x, y), collision, offsetVector, renderedTexture, "Border");
        }

        #endregion LOADING

        #region END OF LOAD

        /// <summary>
        /// Gibt ein komplett leeres Rectangle zurück, ideal für Rectangles mit leeren Collidern.
        /// </summary>
        private Rectangle GetNullRect(int x, int y)
        {
            // Zero-sized rectangle at the tile's pixel corner; with a tile size of 64, (2, 1)
            // gives (128, 64, 0, 0).
            return new Rectangle(x * Global.tileSize, y * Global.tileSize, 0, 0);
        }

        #endregion

        #region call

        /// <summary>
        /// Returns the tile on the given coordinate
        /// </summary>
        public MapObject GetKindOfObjectAt(int x, int y)
        {
            // Out-of-range coordinates get a fresh "BORD" tile on each call, so the area outside
            // the map acts as a full solid border.
            if (x < lvlInfo.tileCountX && y < lvlInfo.tileCountY && x > -1 && y > -1)
            {
                return tiles[x, y];
            }
            return LoadBorderTile(x, y, "BORD");
        }

        /// <summary>
        /// Returns the collider of the tile on the given coordinate
        /// </summary>
        public Rectangle GetColliderOfTileAt(int x, int y)
        {
            // In-range cells return their stored collider; other coordinates get a whole
            // tile-sized rectangle at their pixel position, for example x = tileCountX gives a
            // rectangle starting at tileCountX × tileSize.
            if (x < lvlInfo.tileCountX && y < lvlInfo.tileCountY && x != -1 && y != -1)
                return tiles[x, y].Collider;
            return new Rectangle(x * Global.tileSize, y * Global.tileSize, Global.tileSize, Global.tileSize);
        }

        /// <summary>
        /// Returns the first NPC whose typeNPC matches; when several share a type, later ones are
        /// never returned, and no match gives null.
        /// </summary>
        public NPC GetNpcFromIndex(KindOfNPC idx)
        {
            foreach (var npc in charactersInThisLevel)
                if (npc.typeNPC == idx) return npc;

            return null;
        }

        /// <summary>
        /// Every non-collectable object with a matching ID is set to Idle, so duplicate IDs
        /// activate together; no match does nothing.
        /// </summary>
        public void ActivateObject(string ID)
        {
            foreach (var gO in objectsInThisLevel)
                if (gO.type != GameObjectType.Collectable)
                    if (gO.GetID() == ID)
                        gO.ChangeState(ObjectStatus.Idle);
        }

        /// <summary>
        /// List.Remove takes out the first occurrence only and does nothing if the object is
        /// absent.
        /// </summary>
        public void RemoveGameObject(GameObject obj)
        {
            objectsInThisLevel.Remove(obj);
        }
        #endregion

        #region UPDATE
        /// <summary>
        /// Updates all objects in the world, then performs collision between them.
        /// </summary>
        public void Update(GameTime gameTime, KeyboardState keyboardState)
        {
            // The player updates first, so the NPC and bullet contact tests below use this frame's
            // player rectangle; the exit test comes last.
            this.Player.Update(gameTime, keyboardState);
            UpdateNPCs(gameTime);
            UpdateBullets(gameTime);
            UpdateGameObjects(gameTime);




            // While the inventory is open, only InventoryMaster runs and the exit check is skipped
            // for that frame.
            if (player.currentBehavior == PlayerBehavior.Inventory)
                InventoryMaster.Update(player, gameTime);
            else
            {
                //InventoryMaster
                if (player.currentBehavior == PlayerBehavior.Inventory)
                    InventoryMaster.Update(player, gameTime);

                // A dead player cannot trigger the positional exit, but ShallExitLevel still
                // forces it.
                if (ShallExitLevel || (Player.IsAlive && Player.BoundingRectangle.Contains(exit)))
                {
                    OnExitReached();
                }
            }
        }

        /// <summary>
        /// Walks by index so removal can happen in place; for bullets [a, b, c], if a is removed at
        /// i = 0, i goes to −1 and then 0, so b is checked next.
        /// </summary>
        private void UpdateBullets(GameTime gameTime)
        {
            for (int i = 0; i < bulletsInThisLevel.Count; i++)
            {
                Bullet bullet = bulletsInThisLevel[i];
                bullet.Update(gameTime);

                // The hit test comes before the isDestroyed test, so a bullet touching the player
                // still delivers OnHit in the frame it is destroyed.
                if (bullet.BoundingCircle.Intersects(Player.BoundingRectangle))
                {
                    bullet.OnHit(player);
                    bulletsInThisLevel.RemoveAt(i--);
                }
                else if (bullet.isDestroyed)
                    bulletsInThisLevel.RemoveAt(i--);
            }
        }

        /// <summary>
        /// Animates each game object.
        /// </summary> 
        private void UpdateGameObjects(GameTime gameTime)
        {
            // Count is re-read on every pass, so objects added to the list during an update are
            // also updated in the same frame.
            for (int i = 0; i < objectsInThisLevel.Count; i++)
            {
                GameObject gO = objectsInThisLevel[i];

                gO.Update(gameTime);
            }
        }

        /// <summary>Animates each enemy.</summary>
        private void UpdateNPCs(GameTime gameTime)
        {
            // Uses foreach, so the list must not gain or lose NPCs inside this loop, because
            // enumerating a List throws once it is modified.
            foreach (NPC npc in charactersInThisLevel)
            {
                //Npc aktualisieren
                npc.Update(gameTime);

                //#Char
                if (npc.BoundingRectangle.Intersects(Player.BoundingRectangle))
                {
                    //OnMeet Char
                    if (player.colliderNPC != npc)
                    {
                        // The colliderNPC check stops OnMeet from firing again while the player
                        // already refers to this NPC.
                        player.OnMeetCharacter(npc);
                        npc.OnMeet(gameTime);
                    }

                    // Runs on every frame that ShallInteract is true while the two overlap, not
                    // just on first contact.
                    if (player.ShallInteract)
                    {
                        player.StartInteractionWithCharacter();
                        npc.OnInteract(gameTime);
                    }
                }
                else if (!npc.BoundingRectangle.Intersects(Player.BoundingRectangle) && player.colliderNPC == npc)
                {
                    // Leave events fire only for the NPC the player has recorded as colliderNPC,
                    // once their rectangles stop intersecting.
                    npc.OnLeave();
                    player.LeaveCharacter();
                }
            }
        }

        /// <summary>
        /// Called when the player is killed.
        /// </summary>
        /// <param name="killedBy">
        /// The enemy who killed the player. This parameter is null if the player was
        /// not killed by an enemy (fell into a hole).
        /// </param>
        private void OnPlayerKilled(NPC killedBy)
        {
            // killedBy is not passed on; the player's OnKilled handles the death.
            Player.OnKilled();
        }

        /// <summary>
        /// Called when the player reaches the level's exit.
        /// </summary>
        public void OnExitReached()
        {
            // Queues the level-finished sound as a sentence with empty text, then sets the flag
            // that ReachedExit exposes.
            DialogueMaster.AddSentenceToQue(new Sentence(Global.Sound_LevelFinished, ""));
            this.reachedExit = true;
        }

        #endregion END OF UPDATE

        #region DRAW
        /// <summary>
        /// Hintergrund und den Boden zeichnen
        /// </summary>
        /// <param name="gameTime"></param>
        /// <param name="spriteBatch"></param>
        public void DrawBackGroundAndGroundTexture(GameTime gameTime, SpriteBatch spriteBatch)
        {
            //Debug zeichnen falls gewünscht
            if (Global.ShowDebugInformation)
            {
                // Debug pass that walks every cell, tinting Ground and other kinds green and
                // drawing Border tiles with their own debug texture.
                for (int x = 0; x < lvlInfo.tileCountX; x++)
                {
                    for (int y = 0; y < lvlInfo.tileCountY; y++)
                    {
                        Color bg = Color.White;
                        Texture2D tex = player.tex64;
                        switch (tiles[x, y].typeOfObject)
                        {
                            case KindOfMaptile.Ground:
                                bg = Color.Green;
                                break;
                            case KindOfMaptile.Border:
                                tex = tiles[x, y].debugTexture();
                                bg = Color.White;
                                break;
                            default:
                                bg = Color.Green;
                                break;
                        }

                        float scale = 1;

                        // Cells with a non-empty collider get arrow markers at the collider's
                        // top-left corner (beige) and top-right corner (pink).
                        if (tiles[x, y].Collider.Size != Point.Zero)
                        {
                            spriteBatch.Draw(this.player.arrowTex, tiles[x, y].Collider.Location.ToVector2(), Color.Beige);
                            spriteBatch.Draw(this.player.arrowTex, tiles[x, y].Collider.Location.ToVector2() + new Vector2(tiles[x, y].Collider.Width, 0), Color.Pink);
                        }

                        // Skipped when the border's debug texture is null; otherwise drawn at the
                        // cell's pixel position with layer depth 0.1.
                        if (tex != null)
                            spriteBatch.Draw(tex, Vector2.Zero + new Vector2(x * Global.tileSize, y * Global.tileSize), null, bg, 0, new Vector2(0, 0), scale, SpriteEffects.None, 0.1f);
                    }
                }
            }

            //Hintergrund wird nicht gezeichnet falls er nicht auf Sichtbar gestellt ist
            if (!Global.HideLevelImage)
                spriteBatch.Draw(Global.layers[1], Vector2.Zero, null, Color.White, 0, new Vector2(0, 0), 1, SpriteEffects.None, 0.1f);

            //Die Objekte die nicht vor dem Player gezeichnet werden sollen
            //Jeweils: von hinten nach vorne
            foreach (var gO in objectsInThisLevel)
                if (!gO.ShalDrawInFrontOfPlayer)
                    gO.Draw(spriteBatch, gameTime);

            // Back NPCs are drawn after back objects in call order.
            foreach (var npc in charactersInThisLevel)
                if (!npc.ShallDrawInFrontOfPlayer)
                    npc.Draw(gameTime, spriteBatch);

        }

        /// <summary>
        /// alles zeichnen, was hinter der Versteckebene zu sehen sein soll.
        /// </summary>
        /// <param name="gameTime"></param>
        /// <param name="spriteBatch"></param>
        public void DrawPlayer(GameTime gameTime, SpriteBatch spriteBatch)
        {
            // The player is drawn before the front NPCs and front objects, the counterparts of the
            // back pass.
            this.Player.Draw(gameTime, spriteBatch, Vector2.Zero);

            foreach (var npc in charactersInThisLevel)
                if (npc.ShallDrawInFrontOfPlayer)
                    npc.Draw(gameTime, spriteBatch);

            foreach (var gO in objectsInThisLevel)
                if (gO.ShalDrawInFrontOfPlayer)
                    gO.Draw(spriteBatch, gameTime);
        }

        public void DrawLowerObjects(GameTime gameTime, SpriteBatch spriteBatch)
        {
            // Only bullets with isLower set are drawn here, and no other method in this class
            // draws bullets.
            foreach (var blt in bulletsInThisLevel)
                if (blt.isLower)
                    blt.Draw(gameTime, spriteBatch);
        }

        /// <summary>
        /// Zeichnen, was zwischen dem Player und dem Vordergrund liegen soll
        /// </summary>
        /// <param name="gameTime"></param>
        /// <param name="spriteBatch"></param>
        public void DrawHideTexture(GameTime gameTime, SpriteBatch spriteBatch)
        {
            //Hide-Layer ist immer Vorderste Ebene
            if (!Global.HideLevelImage)
                spriteBatch.Draw(Global.layers[4], Vector2.Zero, null, Color.White, 0, new Vector2(0, 0), 1, SpriteEffects.None, 0.4f);

            // NPC names come after the hide layer in call order, and every NPC's name is drawn
            // whatever its front or back setting.
            foreach (var npc in charactersInThisLevel)
                npc.DrawName(spriteBatch);
        }
        #endregion
    }

}
