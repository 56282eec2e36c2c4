/*
 * Base for every stationary object in a level: it builds objects from level XML, loads
 * type-specific assets and runs a per-frame proximity state machine. Update marks whether the
 * player is within 50 units. An Idle or Deactivated object then enters PlayerNear, remembering its
 * prior state in statusBeforeInteraction, and restores that state when the player walks away. In
 * PlayerNear an interact request calls StartInteract, which sets Interacting, runs the subclass's
 * StartedInteraction and finishes any quest referencing this object. Subclasses call
 * OnStopInteract to fall back to PlayerNear.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

using System;
using System.Collections.Generic;
using System.Xml;
using Microsoft.Xna.Framework.Input;

namespace RolePlaying {
    public abstract class GameObject {

        // Each GameObject contains three textures.
        public Texture2D Tex_active, Tex_inactive, Tex_destroyed, currentTexture;
        // textures are loaded through these animations.
        public Animation Anim_Active, Anim_Inactive, Anim_Destroyed;

        public AnimationPlayer sprite;


        /// <summary>
        /// Holds the state from before the player approached. OnLeave restores it, and subclasses
        /// read it to decide what an interaction does, since state is Interacting while they run.
        /// </summary>
        public ObjectStatus statusBeforeInteraction;

        public Rectangle localBounds;

        /// <summary>
        /// Every stationary GameObject can produce its own sounds.
        /// </summary>
        public SoundEffect Sound_startInteract, Sound_stopInteract, sound_idle;

        /// <summary>
        /// The objects color to be used while (for example) reading it with text.
        /// </summary>
        public Color drawColor ;

        public GameObjectType type;

        /// <summary>
        /// Collision box covering the lower part of the tile: it starts 16 pixels below
        /// TexturePosition and is 16 pixels shorter than a tile. With a tile size of 32 and a
        /// TexturePosition of (64, 26), it is the rectangle at (64, 42) sized 32 by 16.
        /// </summary>
        public Rectangle BoundingRectangle {
            get {
                return new Rectangle(
                    (int)this.TexturePosition.X,
                    (int)this.TexturePosition.Y + 16,
                    Global.tileSize,
                    Global.tileSize - 16
                );
            }
        }

        public readonly Color Color = Color.Blue;

        #region Properties


        /// <summary>
        /// Am I the one in front? Player disappears behind the object.
        /// </summary>
        private bool drawFrontPlayer;

        /// <summary>
        /// Player is nearby? Then he will draw the object in green + render the GameObject's name under it.
        /// </summary>
        private bool playerIsNear;

        /// <summary>
        /// In which level am I, when I am in one?
        /// </summary>
        public Level level { get; set; }

        /// <summary>
        /// Name of the GameObject will be rendered under it.
        /// </summary>
        public string Name { get; set; }
        private string ID { get; set; }
        private string fileName { get; set; }

        /// <summary>
        /// Can the player pick it up (collecting it)?
        /// </summary>
        public bool CanBeGrabbed { get; set; }

        /// <summary>
        /// Focus stands always draw in front of the player and chests never do; other types use the
        /// flag that Update sets each frame.
        /// </summary>
        public bool ShalDrawInFrontOfPlayer {
            get {
                if (type == GameObjectType.FocusStand)
                    return true;
                else if (type == GameObjectType.Chest)
                    return false;
                else
                    return drawFrontPlayer;
            }
            set {
                this.drawFrontPlayer = value;
            }
        }

        /// <summary>
        /// Returns the id read from the level XML by NewFromLevelXml; it stays null for objects
        /// built any other way.
        /// </summary>
        public string GetID()
        {
            return ID;
        }

        /// <summary>
        /// As a GameObject you can only have one of the states specified inside the enum ObjectState.
        /// </summary>
        public ObjectStatus state { get; set; }

        /// <summary>
        /// Returns position of the texture to be rendered. Attention, Origin is the bottom left .
        /// </summary>
        public Vector2 TexturePosition {
            // Top-left draw position derived from RealPosition. With a tile size of 32 and a
            // TilePosition of (64, 32), RealPosition is (80, 64). That gives (64, 32) for a focus
            // stand and (64, 26) for every other type, which is lifted 6 pixels.
            get {
                if (type == GameObjectType.FocusStand)
                    return this.RealPosition + new Vector2(-Global.halfTileSize, -Global.tileSize);
                else
                    return this.RealPosition + new Vector2(-Global.halfTileSize, -Global.tileSize - 6);
            }
        }

        /// <summary>
        /// Returns position of the object in the world. This is the center of the bottom side of the object.
        /// </summary>
        public Vector2 RealPosition {
            // Bottom-center of the tile. TilePosition holds pixel coordinates here, since the XML
            // loader multiplies the tile coordinates by the tile size before passing them in.
            get {
                return this.TilePosition + new Vector2(Global.halfTileSize, Global.tileSize);
            }
        }

        /// <summary>
        /// Returns position of the tile onto which it was rendered.
        /// </summary>
        public Vector2 TilePosition { get; set; }

        #endregion


        /// <summary>
        /// Loads the assets each type needs. Collectable and any type not listed load nothing here,
        /// so those objects rely on textures set by their constructors.
        /// </summary>
        internal void LoadContent(ContentManager content)
        {

            switch (type)
            {
                // Different assetmanagement for collectables and his overive-class key.
                case GameObjectType.Collectable:
                        break;

                case GameObjectType.FocusStand:

                    Tex_inactive = content.Load<Texture2D>("Tiles/Objects/" + "focusStand_inactive");
                    Anim_Active = new Animation(content.Load<Texture2D>("Sprites/Objects/" + "focusStand_active"), 0.1f, true);

                    break;
                case GameObjectType.Chest:
                    
                    // Asset names are built from the enum name in lower case, for example
                    // chest_inactive and chest_active.
                    Tex_inactive = content.Load<Texture2D>("Tiles/Objects/" + type.ToString().ToLower() + "_inactive");
                    Tex_active = content.Load<Texture2D>("Tiles/Objects/" + type.ToString().ToLower() + "_active");

                    // a chest needs corresponding sounds
                    Sound_startInteract = content.Load<SoundEffect>("Sounds/sfx/open_chest");
                    Sound_stopInteract = content.Load<SoundEffect>("Sounds/sfx/close_chest");

                    break;
                case GameObjectType.Teleporter:

                    Anim_Active = new Animation(content.Load<Texture2D>("Sprites/Effects/inlet_teleport"), 0.1f, true);

                    break;

            }
            
           
        }



        /// <summary>
        /// Converter method for object-state strings appearing within the XML-files.
        /// </summary>
        private static ObjectStatus ObjectStatusFromString(string val) {
            // Matching ignores case and accepts two spellings for most states; any other text
            // throws.
            switch (val.ToLower()) {
                case "inactive": return ObjectStatus.Deactivated;
                case "deactivated": return ObjectStatus.Deactivated;
                case "active": return ObjectStatus.Idle;
                case "idle": return ObjectStatus.Idle;
                case "broken": return ObjectStatus.Destroyed;
                case "destroyed": return ObjectStatus.Destroyed;
                case "busy": return ObjectStatus.Busy;
                case "interacting": return ObjectStatus.Interacting;
                case "playernear": return ObjectStatus.PlayerNear;
                case "player_near": return ObjectStatus.PlayerNear;
                default: throw new Exception("Not handled kind of GameObjectState!");
            }
        }

        /// <summary>
        /// Only the text end, in any case, selects TeleportType.End; every other value is treated
        /// as a target position.
        /// </summary>
        private static TeleportType TeleportTypeFromString(string val) {
                switch (val.ToLower()) {
                    case "end": return TeleportType.End;
                    default: return TeleportType.Teleport;
                }
            }

        /// <summary>
        /// Entry point for level loading: it builds the object and then stores its id attribute. A
        /// missing id attribute makes the indexer return null, so reading InnerText throws.
        /// </summary>
        public static GameObject NewFromLevelXml(XmlNode node, Level level) {
            GameObject created = CreateFromLevelXml(node, level);
            created.ID = node.Attributes["id"].InnerText;
            return created;
        }

        private static GameObject CreateFromLevelXml(XmlNode node, Level level) {

            XmlAttributeCollection attributes = node.Attributes;    // objects to spawn

            // Tile coordinates become pixel coordinates, so tile (3, 2) with a tile size of 32
            // yields (96, 64), which each constructor receives as its TilePosition.
            Vector2 tilePosition = Global.GetPositionFromXml(attributes["position"].InnerText);
            Vector2 realStartPos = new Vector2(tilePosition.X * Global.tileSize, tilePosition.Y * Global.tileSize);
            Rectangle currentTile = new Rectangle(
                    realStartPos.ToPoint(),
                    new Point(Global.tileSize, Global.tileSize)
                );

            Vector2 objectCenter = currentTile.GetBottomCenter();

            // storing there temporarily
            string TypeSpecifier = attributes["type"].InnerText;

            switch (TypeSpecifier)
            {
                case "chest":

                    // The chest's comment attribute carries the key id and must be an integer,
                    // otherwise Convert.ToInt32 throws.
                    string Name = attributes["name"].InnerText;
                    string comment = attributes["comment"].InnerText;

                    Chest createdNewChest = new Chest(level, realStartPos, Name, Convert.ToInt32(comment));

                    // inventory items
                    foreach (XmlNode curNode in node.ChildNodes)
                    {
                        int itemAmount = 0; string itemType = "";

                        XmlAttributeCollection curAttributes = curNode.Attributes;
                        foreach (XmlAttribute attribute in curAttributes)
                        {
                            switch (attribute.Name)
                            {
                                case "amount":
                                    itemAmount = Convert.ToInt32(attribute.Value);
                                    break;
                                case "type":
                                    itemType = attribute.Value;
                                    break;
                            }
                        }

                        createdNewChest.Inventory.Add(XmlLoader.ItemFromXml(itemType, itemAmount, level));
                    }

                    return createdNewChest;
                      
                case "focusTable":
                    return new FocusStand(level, realStartPos, objectCenter, attributes["ref_id"].InnerText);
                case "teleporter":

                    // get the state which is defined within the block-tag
                    ObjectStatus blockState = ObjectStatusFromString(attributes["state"].Value);
                    TeleportType tType = TeleportTypeFromString(attributes["target"].InnerText);
                    Vector2 target = new Vector2();
                    
                    // The target is parsed as a position only for ordinary teleporters; an end
                    // teleporter keeps the zero vector.
                    if (tType == TeleportType.Teleport)
                        target = Global.GetPositionFromXml(attributes["target"].InnerText);

                    return new Teleporter(level, realStartPos, blockState, tType, target);

                case "sunstem":
                case "beer":
                case "gem":
                case "manaPoison":
                case "healPoison":
                case "moonshine":
                case "healplant":
                case "red_sun":
                case "dark_farn":
                case "cross_farn":
                case "finger_plant":
                case "fire_bush":
                case "wild_rose":
                case "dragon_eye":
                    // These type strings are passed unchanged to Collectable, which maps each one
                    // to its item class.
                    int amount = Convert.ToInt32(attributes["amount"].InnerText);
                    return new Collectable(level, realStartPos, TypeSpecifier, amount);

                case "key":
                    // A key's id comes from the comment attribute as a string; Collectable
                    // converts it.
                    string message = attributes["comment"].InnerText;
                    return new Collectable(level, realStartPos, message);

                default:
                    throw new Exception(String.Format("Das Objekt {0} wird noch nicht abgefangen! ", attributes["type"].InnerText));
                    
            }
        }


        #region method

        /// <summary>
        /// Saves the current state before switching to PlayerNear, so OnLeave can restore it and
        /// interactions can inspect it.
        /// </summary>
        public void OnEnter() {
            this.statusBeforeInteraction = state;
            this.ChangeState(ObjectStatus.PlayerNear);
            this.drawColor = Color.LightGreen;
            level.Player.EnterObject(this);
        }

        public void OnLeave() {
            this.ChangeState(statusBeforeInteraction);
            this.drawColor = Color.Red;
            level.Player.LeaveObject();
            // Clears the player's interaction reference only when it points at this object,
            // leaving another object's reference in place.
            if (level.Player.InteractingObject == this)
                level.Player.InteractingObject = null;
        }

        /// <summary>
        /// Runs the subclass cleanup first, then returns to PlayerNear so a later interact request
        /// can start a new interaction.
        /// </summary>
        public void OnStopInteract() {
            StoppedInteraction(level);
            this.ChangeState(ObjectStatus.PlayerNear);
        }

        /// <summary>
        /// State becomes Interacting before the subclass runs, so the subclass can replace it
        /// through OnStopInteract. Afterwards, a quest that names this object as its reference is
        /// switched to Finished in QuestMaster.allQuests under its directory key.
        /// </summary>
        public void StartInteract() {
            this.ChangeState(ObjectStatus.Interacting);
            StartedInteraction(level);
            Quest temp = QuestMaster.ObjectIsReference(this);
            if (temp!=null)
                QuestMaster.allQuests[temp._directory].SwitchState(QuestState.Finished);
        }

        public abstract void StartedInteraction(Level level);
        public abstract void StoppedInteraction(Level level);


        public virtual void AddToInventory(Item i) {}
        public virtual List<Item> GetInventory() { return null; }

        public void Destroy() {
            this.level.RemoveGameObject(this);
        }


        /// <summary>
        /// Stores the new state and plays the matching animation when one is loaded; Busy,
        /// Destroyed, PlayerNear and Interacting change no animation.
        /// </summary>
        public void ChangeState(ObjectStatus newState) {
            state = newState;

            switch (state)
            {

                // inactive
                case ObjectStatus.Deactivated:

                    if (Anim_Inactive != null)
                        this.sprite.PlayAnimation(Anim_Inactive);

                    break;

                // active
                case ObjectStatus.Idle:
                    if (Anim_Active != null)
                        this.sprite.PlayAnimation(Anim_Active);
                    break;

                // busy
                case ObjectStatus.Busy:
                    break;

                // destroyed
                case ObjectStatus.Destroyed:
                    break;
            }
        }
        #endregion

        #region draw / update

        /// <summary>
        /// Runs each frame. The draw-order flag is true while the player's Y is below
        /// TilePosition.Y plus 42. With a TilePosition.Y of 32, a player at Y 70 is drawn behind
        /// the object and one at Y 80 in front of it. The player counts as near while the two
        /// RealPositions are less than 50 apart.
        /// </summary>
        public void Update(GameTime gameTime) {

            // needed to draw the object in front of or behind the player
            ShalDrawInFrontOfPlayer = (level.Player.RealPosition.Y < this.TilePosition.Y + 42);

            // for color and ability to interact with object
            playerIsNear = (level.Player.RealPosition - this.RealPosition).Length() < 50;

            // animation
            if (Anim_Inactive != null) 
                sprite.PlayAnimation(Anim_Inactive);

            // Idle and Deactivated objects enter PlayerNear when the player comes close. In
            // PlayerNear the interact flag is cleared before StartInteract, so one request starts
            // one interaction. Interacting waits for the subclass to call OnStopInteract.
            switch (state) {
                case ObjectStatus.Idle:
                    // apparently is the state or behavior to make sure the player starts an interaction and cannot stand on an object
                    if (playerIsNear)
                        OnEnter();
                    break;

                case ObjectStatus.Deactivated:
                    if (playerIsNear)
                        OnEnter();
                    break;

                case ObjectStatus.PlayerNear:

                    if (!playerIsNear)
                        OnLeave();
                    if (level.Player.ShallInteract) {
                        level.Player.ShallInteract = false;
                        StartInteract();
                    }
                    break;

                case ObjectStatus.Interacting:
                    // Was there an interaction with the level?
                    break;
            }
        }

        /// <summary>
        /// The name label is centered horizontally on RealPosition and placed a tile plus 16 pixels
        /// above it, at layer depth 0.2, only while the player is near. A loaded animation is drawn
        /// at RealPosition. Otherwise the debug square, or currentTexture with its fallback to
        /// Tex_inactive, is drawn at TexturePosition.
        /// </summary>
        public void Draw(SpriteBatch batch, GameTime gameTime) {

            Vector2 drawPositonHighlightName = new Vector2( RealPosition.X - Global.nameFont.MeasureString(this.Name ).X / 2, RealPosition.Y - Global.tileSize-16);

            if (currentTexture == null)
                currentTexture = Tex_inactive;


            // for loot and other objects, give players information what this is about
            if (playerIsNear )
                batch.DrawString(Global.nameFont, Name, drawPositonHighlightName, Color.Crimson, 0, new Vector2(0,0) , 1, SpriteEffects.None, 0.2f  );
            

            if (sprite.Animation != null)
                sprite.Draw(gameTime, batch, this.RealPosition, SpriteEffects.None);
            else {

                if (Global.HideLevelImage)
                    batch.Draw(Tex_debug(), this.TexturePosition, Color.White);
                else if (currentTexture != null)
                      batch.Draw(currentTexture, this.TexturePosition, Color.White);
            }
              
        }

        #endregion

        /// <summary>
        /// Loads the debug square through the level's ContentManager, which returns the cached
        /// asset after the first load.
        /// </summary>
        public Texture2D Tex_debug()
        {
           return level.Content.Load<Texture2D>("Tiles/Debug/square_32");
        }

    }
}
