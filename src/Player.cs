/*
 * Runs the player character of a tile-based game. Each Update reads the keyboard, integrates
 * velocity into a whole-pixel position, pushes the player out of neighbouring tile colliders and
 * picks the body, weapon and effect animations; Draw then renders them. Keys act once on release
 * and are routed by currentBehavior, a state that ChangeBehavior switches and that the inventory,
 * quest book, dialogue and console overlays share with the static InventoryMaster, QuestMaster and
 * DialogueMaster helpers. The class also owns the inventory, the knowledge memory, capped health
 * and mana, and the sentences and sounds the player speaks. The constructor assigns the level
 * before LoadContent, because every asset is loaded through that level's content manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;

namespace RolePlaying
{
    /// <summary>
    /// One instance per level, built from a Level reference and a spawn position. Its position,
    /// behavior state and neighbour tiles are public, so the static helper classes and level code
    /// read and change them directly.
    /// </summary>
    public class Player
    {
        #region Instance Variables

        //knowledge
        List<Knowledge> Memory = new List<Knowledge>();

        #endregion

        #region Properties

        #region Knowledge

        /// <summary>
        /// Adds a piece of knowledge only once, using List.Contains and so Knowledge's equality.
        /// Each first addition also posts a system message with the knowledge's comment text; a
        /// duplicate adds nothing and shows nothing.
        /// </summary>
        public void AddKnowledge(Knowledge newK) {
            if(!Memory.Contains(newK)) {
                Memory.Add(newK); 
                MessageManager.Add(new SystemMessage(newK.comment, KindOfSystemMessage.AddKnowledge));
            }
        }

        /// <summary>
        /// Removes nothing and raises nothing when the knowledge is not held.
        /// </summary>
        public void RemoveKnowledge(Knowledge k) {
            if(Memory.Contains(k)) {
                Memory.Remove(k);
            }
        }

        /// <summary>
        /// Matches on the idx field rather than on object equality, so any held Knowledge with the
        /// same index counts, even a different instance. With an empty memory the result is false.
        /// </summary>
        public bool ContainsKnowledge(Knowledge_Index index) {
            foreach (Knowledge e in Memory) {
                if (e.idx == index) {return true;}
            }
            return false;
        }

#endregion

        public bool IsOnTeleport { get; set; }
        /// <summary>
        /// Only Reset sets this to true and only OnKilled sets it to false. While it is false,
        /// Update still reads input and moves the player but stops choosing animations.
        /// </summary>
        public bool IsAlive { get; private set; }

        public bool showEffect { get; set; }
        public bool ShallShowHint { get; set; }
        /// <summary>
        /// Set by Enter while the second inventory is shown. Nothing in this class reads or clears
        /// it.
        /// </summary>
        public bool ShallTakeItem { get; set; }
        public bool CanInteract { get; set; }
        /// <summary>
        /// Set by TeleportTo and not cleared anywhere in this class.
        /// </summary>
        public bool HasTeleported { get; set; }


        public bool IsPoisoned { get; set; }
        public Level Level { get { return level; } }

        /// <summary>
        /// HP and MP can be read from outside but only change through SetHealthAndMana, AddHealth
        /// and AddMana. AddHealth and AddMana keep them within 0 to 100.
        /// </summary>
        public int HP { get { return _HP; } }
        public int MP { get { return _MP; } }



        Level level;
        int _HP, _MP;

        #region Enums

        /// <summary>
        /// The player's mode (Idle, NearObject, Interacting, Talking, Inventory, QuestBook,
        /// Console). GetInput routes every key by this value. The setter is public, so code that
        /// assigns it directly skips the side effects of ChangeBehavior.
        /// </summary>
        public PlayerBehavior currentBehavior { get; set; }
        /// <summary>
        /// Holds the behavior that was active when Inventory or QuestBook was entered, so
        /// CloseInventory and UnEnableConsole can return to it. Entering Console does not update
        /// it.
        /// </summary>
        public PlayerBehavior lastBehaviorBeforeOverlay { get; private set; }
        
        public GameObject InteractingObject { get; set; }
        /// <summary>
        /// Teleport makes the idle branch of Update play teleportAnimation. Draw sets it back to
        /// None once the effect sprite passes frame 6.
        /// </summary>
        public EffectIndex effectIndex { get; set; }

        #endregion

        /// <summary>
        /// Set by E in the inventory when no second inventory is shown. Nothing in this class reads
        /// or clears it.
        /// </summary>
        public bool ShallUseInventoryItem { get; set; }

        bool _shallinteract;
        /// <summary>
        /// Setting false also runs ResetInteractState, which clears the E key latch and resets the
        /// dialogue option index. This means every path that ends an interaction through this
        /// setter starts the next dialogue at option 0.
        /// </summary>
        public bool ShallInteract { 
            get {return _shallinteract;}
            set { _shallinteract = value;
            if(value == false) {ResetInteractState();}  }
        }
        #region Physics and Controlls
        Vector2 velocity;

        public Vector2 Velocity
        {
            get { return this.velocity; }
            set { velocity = value; }
        }

        
        /// <summary>
        /// Direction input for the current frame, each -1, 0 or 1. GetInput sets them, ApplyPhysics
        /// turns them into acceleration, and Update zeroes both at its end, so a held key must be
        /// seen again on every frame.
        /// </summary>
        float movement_X, movement_Y;
        public Vector2 distancePlayerTile;

        #endregion

        #region animations
        Animation walk_upAnimation;
        Animation walk_downAnimation;
        Animation runAnimation;

        Animation teleportAnimation;
        Animation noneAnimation;
        Animation effectAnimation;

        //rest
        public Texture2D idleTexture;
        public Texture2D debugTex;
        public Texture2D arrowTex;

        /// <summary>
        /// Always covers the whole idle texture starting at (0,0); see the calculation in
        /// LoadContent.
        /// </summary>
        Rectangle TextureRectangle;
        #endregion

        #region weapons, debug stuff
        Animation weapon_Left;
        Animation weapon_Up;
        Animation weapon_Down;
        Animation weapon_idle;


        //geometrie
        public Texture2D recTex, recTex_Small, recTex_Top, recTex_Bot, recTex_Left, recTex_Right,
            recTex_Top_Left, recTex_Top_Right,
            recTex_Bottom_Left, recTex_Bottom_Right;

        public Texture2D recText_player,
            left32, right32, left40, right40, down52, down32, down16, top32, tex64;
        #endregion

        #region XaudioSound
        private SoundEffect Speak_WhoAreYou, Speak_Trade, Speak_MissingItem, Speak_MissingKey, Speak_MissingKnowledge,
            Speak_Hello, Speak_Bye, Speak_Special_Teacher, Speak_Super_Special_Teacher,
            Speak_Special_Girl, Speak_Special_Boy, Speak_Special_Plum, Speak_Special_Nerd, Speak_Special_Orc;

        private SoundEffect Sound_Swallow, Sound_CollectItem;
        public SoundEffect Sound_AddHeal, Sound_AddMana, Sound_LooseHealOrMana;

        #endregion

        /// <summary>
        /// Chooses which collision branch HandleCollisions runs. Movement input, Update and
        /// TeleportTo all overwrite it, and Update resets it to Down whenever the player stands
        /// still.
        /// </summary>
        public FaceDirection viewDirection = FaceDirection.Down;
        /// <summary>
        /// Non-key items of one kind are merged into a single entry with a Count. Keys are stored
        /// one entry each so their KeyID values stay apart.
        /// </summary>
        public List<Item> Inventory = new List<Item>();
        
        #region Barrel
        /// <summary>
        /// Kept between frames. Draw changes it only while X velocity is non-zero, so the player
        /// keeps facing the last horizontal direction.
        /// </summary>
        SpriteEffects flip = SpriteEffects.None;
        #endregion

        #region AnimationPlayer
        public AnimationPlayer sprite;
        AnimationPlayer weaponSprite;
        AnimationPlayer effectSprite;
        public NPC colliderNPC;
        public float depth = 0.0f;

        #endregion

        #region pressed keys
        /// <summary>
        /// Release latches: a key's flag is set while the key is down, and the action runs on the
        /// first frame the key is up with the flag still set. Holding a key therefore fires its
        /// action once, on release, and not on every frame.
        /// </summary>
        bool pressed_Key_I, pressed_Key_E, pressed_Key_H, pressed_Key_K,
            pressed_Key_F3, pressed_Key_C, pressed_Key_F4,
            pressed_Key_Up, pressed_Key_Down, pressed_Key_Left, pressed_Key_Right, pressed_Key_Enter,
            pressed_Key_Backspace;
        #endregion

        #region position in world
        public GameObject colliderObject;

        /// <summary>
        /// The tile under the reference point and its eight neighbours, fetched by
        /// HandleCollisions. objectDown, objectDownleft and objectDownRight are refreshed only
        /// while facing Down, so in other directions they keep older values.
        /// </summary>
        public MapObject objectCurrent, objectDownleft, objectDownRight, objectDown, objectTopRight, 
            objectTop, objectTopLeft, objectRight, objectLeft;

        #endregion
        #endregion

        #region Constructor,Init

        /// <summary>
        /// The point between the feet, bottom-centre of the sprite. The bounding box, the draw
        /// position and the hand and head points are all offsets from it.
        /// </summary>
        public Vector2 RealPosition { get; set; }
        /// <summary>
        /// Saved at the start of ApplyPhysics. After collisions, comparing against it shows on
        /// which axis the player did not move.
        /// </summary>
        Vector2 previousPosition { get; set; }

        /// <summary>
        /// Lifted 10 pixels above the feet, so a player standing exactly on a tile's bottom edge is
        /// indexed into that tile and not the one below.
        /// </summary>
        public Vector2 ReferencePosition { get { return (RealPosition + new Vector2(0, -10)); } }
        /// <summary>
        /// A 60×60 box inset by 2 pixels from the 64×64 square that ends at the feet. For example,
        /// RealPosition (256,1600) gives a box at (226,1538) that reaches x 286 and y 1598.
        /// </summary>
        public Rectangle BoundingRectangle
        {
            get
            {
                Vector2 bR = BoundingRectanglePosition();
                int realX = (int)bR.X;  int realY = (int)bR.Y;
                return new Rectangle(realX + 2, realY + 2, 60, 60);
            }
        }

        /// <summary>
        /// Top-left corner of the 64×64 square above the feet, with no inset. LeftOffset, TopOffset
        /// and the debug frame measure from this corner.
        /// </summary>
        private Vector2 BoundingRectanglePosition()
        { return RealPosition + new Vector2(-32, -64); }

        /// <summary>
        /// Probe points used by HandleCollisions: 64 pixels above the feet, the feet themselves,
        /// and the two hand points. The right-hand point is 32 pixels below the feet, so it is not
        /// a mirror of the left-hand point.
        /// </summary>
        public Vector2 PointAboveHead { get { return RealPosition + new Vector2(0, -64); } }
        public Vector2 PointBetweenLegs { get { return RealPosition; } }
        public Vector2 PointLeftHand { get { return RealPosition + new Vector2(-32, -32); } }
        public Vector2 PointRightHand { get { return RealPosition + new Vector2(32, 32); } }
        /// <summary>
        /// Top-left corner for drawing the idle texture: 32 pixels left of the feet and 128 pixels
        /// above them.
        /// </summary>
        public Vector2 TexturePosition { get { return RealPosition + new Vector2(-32, -128); } }
        /// <summary>
        /// Reading this property can move the player. If the column index is negative, or the row
        /// is negative on the level with lvlIndex 0, it teleports the player to (256,1600) and
        /// returns tile [4,25] instead of indexing the array with a negative value.
        /// </summary>
        public MapObject FootTile { get 
        { int x = TileIndex_X(); int y = TileIndex_Y();
            if (x < 0 || ((y < 0) &&  level.lvlInfo.lvlIndex == 0)) { TeleportTo(new Vector2(256, 1600)); return this.Level.tiles[4,25]; }
        else return this.Level.tiles[x, y]; } }

        /// <summary>
        /// The tile one row above the foot tile. It has no guard for row 0, unlike FootTile.
        /// </summary>
        public MapObject HeadTile { get { int x = TileIndex_X(), y = TileIndex_Y()-1; return this.Level.tiles[x, y]; } }
        /// <summary>
        /// Math.Floor, not a plain cast, so positions just left of or above the map give index -1
        /// rather than 0. That is the case FootTile checks for.
        /// </summary>
        public int TileIndex_X() { return (int)Math.Floor((double)ReferencePosition.X / Global.tileSize); }
        public int TileIndex_Y() {return (int)Math.Floor((double)ReferencePosition.Y / Global.tileSize);}

        /// <summary>
        /// Vertical distance from the top of the 64-pixel square to the foot tile's top edge. Like
        /// LeftOffset, it reads FootTile and so can trigger its teleport.
        /// </summary>
        public int TopOffset() {
            return (int)(FootTile.RealPosition.Y - BoundingRectanglePosition().Y);
        }

        /// <summary>
        /// Positive when the foot tile's left edge lies right of the square's left edge, which
        /// means the player overlaps the tile to its left. Negative means the player overlaps the
        /// tile to its right, and zero means the player is aligned with the tile. HandleCollisions
        /// uses the sign to choose which neighbours to test.
        /// </summary>
        public int LeftOffset() {
            return (int)(FootTile.RealPosition.X - BoundingRectanglePosition().X);
        }


        /// <summary>
        /// Starts with 80 HP and 20 MP, loads assets, then places the player. Reset must come last
        /// so the position and IsAlive are set on a fully loaded object.
        /// </summary>
        public Player(Level level, Vector2 position)
        {
            // Must be assigned first, because LoadContent reads Level.Content.
            this.level = level;
            SetHealthAndMana(80, 20);
            LoadContent();
            Reset(position);
        }

        /// <summary>
        /// Loads every texture, animation and sound from the level's content manager. The first
        /// number given to Animation is the frame time in seconds and the flag is looping.
        /// </summary>
        private void LoadContent()
        {
            //animations

            
            idleTexture = this.Level.Content.Load<Texture2D>("Sprites/Player/standing");
            // The only horizontal walk sheet. Moving right is shown by drawing it with
            // SpriteEffects.FlipHorizontally in Draw.
            runAnimation = new Animation(this.Level.Content.Load<Texture2D>("Sprites/Player/walk_left"), 0.1f, true);
            walk_upAnimation = new Animation(this.Level.Content.Load<Texture2D>("Sprites/Player/walk_up"), 0.1f, true);
            walk_downAnimation = new Animation(this.Level.Content.Load<Texture2D>("Sprites/Player/walk_down"), 0.1f, true);

            // Non-looping with short frames, so it plays once. Draw ends the effect after frame 6.
            teleportAnimation = new Animation(this.Level.Content.Load<Texture2D>("Sprites/Player/teleport"), 0.05f, false);
            noneAnimation = new Animation(this.Level.Content.Load<Texture2D>("Sprites/Player/none"), 0.05f, true);


            debugTex = this.Level.Content.Load<Texture2D>("Tiles/Debug/circle");
            arrowTex = this.Level.Content.Load<Texture2D>("Tiles/Debug/arrow");

            recTex = this.Level.Content.Load<Texture2D>("Tiles/Debug/rectangle");
            recTex_Top = this.Level.Content.Load<Texture2D>("Tiles/Debug/rect_16_top");
            recTex_Bot = this.Level.Content.Load<Texture2D>("Tiles/Debug/rect_16_bottom");
            // Textures
            left32 = this.Level.Content.Load<Texture2D>("Tiles/Debug/squares/left_32");
            right32 = this.Level.Content.Load<Texture2D>("Tiles/Debug/squares/right_32");
            left40 = this.Level.Content.Load<Texture2D>("Tiles/Debug/squares/left_40");
            right40 = this.Level.Content.Load<Texture2D>("Tiles/Debug/squares/right_40");

            down52 = this.Level.Content.Load<Texture2D>("Tiles/Debug/squares/down_52");
            down32 = this.Level.Content.Load<Texture2D>("Tiles/Debug/squares/down_32");
            down16 = this.Level.Content.Load<Texture2D>("Tiles/Debug/squares/down_16");

            tex64 = this.Level.Content.Load<Texture2D>("Tiles/Debug/squares/64");

            recTex_Left = this.Level.Content.Load<Texture2D>("Tiles/Debug/rect_16_left");
            recTex_Right = this.Level.Content.Load<Texture2D>("Tiles/Debug/rect_16_right");
            recTex_Top_Left = this.Level.Content.Load<Texture2D>("Tiles/Debug/rect_16_top_left");
            recTex_Top_Right = this.Level.Content.Load<Texture2D>("Tiles/Debug/rect_16_top_right");
            recTex_Bottom_Left = this.Level.Content.Load<Texture2D>("Tiles/Debug/rect_16_bottom_left");
            recTex_Bottom_Right = this.Level.Content.Load<Texture2D>("Tiles/Debug/rect_16_bottom_right");

            //Debug for playerFrame
            recText_player = this.Level.Content.Load<Texture2D>("Tiles/Debug/player_rect");
            recTex_Small = this.Level.Content.Load<Texture2D>("Tiles/Debug/rect_small");


            //Weapons
            weapon_Up = new Animation(this.Level.Content.Load<Texture2D>("Sprites/Weapons/Dagger/up"), 0.1f, true);
            weapon_Left = new Animation(this.Level.Content.Load<Texture2D>("Sprites/Weapons/Dagger/left"), 0.1f, true);
            weapon_Down = new Animation(this.Level.Content.Load<Texture2D>("Sprites/Weapons/Dagger/down"), 0.1f, true);
            weapon_idle = new Animation(this.Level.Content.Load<Texture2D>("Sprites/Weapons/Dagger/stand"), 0.1f, true);

            #region Calculate Texture and Bounding rectangle 
            // Both offsets come to zero because each subtracts a size from itself. For example, a
            // 64×128 texture gives (0,0,64,128), the full texture.
            int width = idleTexture.Width; int left = ((idleTexture.Width - (width)) / 2);
            int height = (idleTexture.Height); int top = ((idleTexture.Height - (height)));
            TextureRectangle = new Rectangle(left, top, width, height);
            #endregion


            Speak_MissingItem = this.Level.Content.Load<SoundEffect>("Sounds/Player/missingItem");
            Speak_MissingKey = this.Level.Content.Load<SoundEffect>("Sounds/Player/missingkey");
            Speak_WhoAreYou = this.Level.Content.Load<SoundEffect>("Sounds/Player/whoAreYou");
            Speak_Hello = this.Level.Content.Load<SoundEffect>("Sounds/Player/hello");
            Speak_MissingKnowledge = this.Level.Content.Load<SoundEffect>("Sounds/Player/missingKnowledge");
            Speak_Bye = this.Level.Content.Load<SoundEffect>("Sounds/Player/goodBye");
            Speak_Trade = this.Level.Content.Load<SoundEffect>("Sounds/Player/trade");

            Sound_Swallow = this.Level.Content.Load<SoundEffect>("Sounds/Player/swallow");
            Sound_AddHeal = this.Level.Content.Load<SoundEffect>("Sounds/Player/addHeal");
            Sound_AddMana = this.Level.Content.Load<SoundEffect>("Sounds/Player/addMana");
            Sound_CollectItem = this.Level.Content.Load<SoundEffect>("Sounds/Player/collectItem");
            Sound_LooseHealOrMana = this.Level.Content.Load<SoundEffect>("Sounds/Player/collectItem");


            Speak_Special_Boy = this.Level.Content.Load<SoundEffect>("Sounds/Player/special_boy");
            Speak_Special_Plum = this.Level.Content.Load<SoundEffect>("Sounds/Player/special_plum");
            Speak_Special_Girl = this.Level.Content.Load<SoundEffect>("Sounds/Player/special_girl");
            Speak_Special_Teacher = this.Level.Content.Load<SoundEffect>("Sounds/Player/special_teacher");
            Speak_Super_Special_Teacher = this.Level.Content.Load<SoundEffect>("Sounds/Player/superSpecial_teacher");
            Speak_Special_Nerd = this.Level.Content.Load<SoundEffect>("Sounds/Player/special_nerd");
            Speak_Special_Orc = this.Level.Content.Load<SoundEffect>("Sounds/Player/special_orc");
        }

        #endregion

        #region Sounds

        /// <summary>
        /// Each call builds a new Sentence that pairs a voice clip with the text to show.
        /// DialogueMaster queues these.
        /// </summary>
        public Sentence Dial_WhoAreYou() { return new Sentence(Speak_WhoAreYou, "Wer bist du?"); }
        public Sentence Dial_Trade() { return new Sentence(Speak_Trade, "Zeig mir deine Ware"); }
        public Sentence Dial_SayHello() { return new Sentence(Speak_Hello, "Hey, du!"); }
        public Sentence Dial_SayGoodBye() { return new Sentence(Speak_Bye, "Ich komme später wieder!"); }

        /// <summary>
        /// Sound-only sentences have empty text.
        /// </summary>
        public Sentence Dial_Swallow() {return new Sentence(Sound_Swallow, ""); }
        public Sentence Dial_CollectItem { get { return new Sentence(Sound_CollectItem, ""); } }

        public Sentence Dial_MissingItem { get {return new Sentence(Speak_MissingItem, "Hier fehlt noch etwas..."); } }
        public Sentence Dial_MissingKey { get {return new Sentence(Speak_MissingKey, "Dafür brauche ich den richtigen Schlüssel!"); } }
        public Sentence Dial_MissingKnowledge { get {return new Sentence(Speak_MissingKnowledge, "Ich weiß nicht, wie das geht!"); } }

        public Sentence Dial_Super_Special_Teacher { get { return new Sentence(Speak_Super_Special_Teacher, "Was hat ihr Kollege früh um neun gesagt?"); } }
        /// <summary>
        /// Returns the special line for each listed NPC kind. Any other kind gets
        /// default(Sentence), so callers must handle that value.
        /// </summary>
        public Sentence Dial_Special(KindOfNPC c) {
            switch (c) {
                case KindOfNPC.boy: return new Sentence(Speak_Special_Boy, "Hello hello");
                case KindOfNPC.girl: return new Sentence(Speak_Special_Girl, "Sag mal etwas lustiges");
                case KindOfNPC.nerd: return new Sentence(Speak_Special_Nerd, "Was sind das für Technikteile, die du mir gegeben hast?");
                case KindOfNPC.orc_knight: return new Sentence(Speak_Special_Orc, "Kannst du auch was anderes außer bellen?");
                case KindOfNPC.teacher: return new Sentence(Speak_Special_Teacher, "Erzähl mal was von früher");
                case KindOfNPC.plum: return new Sentence(Speak_Special_Plum, "Haben Sie schon meine Energiearbeit angesehen?");
                default: return default(Sentence);
            }
        
        }

        #endregion

        #region Inventory

        public int ItemsInInvCount() {
           return this.Inventory.Count;
        }

        public void ClearInventory() { Inventory.Clear(); }
        /// <summary>
        /// Looks only at entries of type Key and returns true on the first one with a matching
        /// KeyID. An empty inventory returns false.
        /// </summary>
        public bool HasKey(int check) { foreach (Item item in Inventory) { if (item.type == KindOfItem.Key) { if (item.KeyID == check) { return true; } } } return false; }
        //count
        public int InvContainsItemAmount(KindOfItem check) { for (int itemIndex = 0; itemIndex <= (Inventory.Count - 1); itemIndex++) { if (Inventory[itemIndex].type == check) { return Inventory[itemIndex].Count; } } return 0; }
        /// <summary>
        /// Index of the first entry of the given kind, or -1. AddToInventory uses it to find the
        /// stack to merge into.
        /// </summary>
        public int InvContainsItemAt(KindOfItem check) { for (int itemIndex = 0; itemIndex <= (Inventory.Count - 1); itemIndex++) { if (Inventory[itemIndex].type == check) { return itemIndex; } } return -1; }
        /// <summary>
        /// Lowers the Count of every entry of the type and removes any entry that falls below 1.
        /// The index is decremented after RemoveAt so the entry that slides into that slot is
        /// checked too. For example, a stack of 3 with amount 5 is removed.
        /// </summary>
        public void RemoveItem(KindOfItem type, int amount){
            for (int itemIndex = 0; itemIndex <= (Inventory.Count - 1); itemIndex++) { 
                if (Inventory[itemIndex].type == type) { 
                    Inventory[itemIndex].Count -= amount;
                    // The post-decrement passes the current index to RemoveAt and then steps back
                    // one, so the next pass of the loop lands on the same slot.
                    if (Inventory[itemIndex].Count < 1) { Inventory.RemoveAt(itemIndex--); }
                } 
            }
        }
        /// <summary>
        /// Returns true only when a non-key item starts a new entry. Merging into an existing stack
        /// returns false, and so does adding a key, even though both change the inventory.
        /// </summary>
        public bool AddToInventory(Item itemToAdd) {
            int index = InvContainsItemAt(itemToAdd.type);
            // Keys skip the merge, so two keys with different KeyID values stay as separate
            // entries.
            if(itemToAdd.type== KindOfItem.Key) {
                Inventory.Add(itemToAdd);
            } else { 
            // A new stack stores the passed Item object itself, so later merges change that
            // object's Count.
            if (index == -1) { Inventory.Add(itemToAdd); return true; }
            else { Inventory[index].Count += itemToAdd.Count; } }
            return false;
        }

        #endregion


        #region Updating
        /// <summary>
        /// Also used for respawning. It clears velocity and revives the player but leaves HP, MP,
        /// inventory and behavior as they are.
        /// </summary>
        public void Reset(Vector2 position)
        {
            RealPosition = position;

            Velocity = Vector2.Zero;
            IsAlive = true;
        }


        /// <summary>
        /// Order matters: input sets this frame's movement, physics uses it, animation selection
        /// reads the resulting velocity and movement_Y, and only then is movement cleared.
        /// </summary>
        public void Update(GameTime gameTime, KeyboardState keyboardState)
        {
            // GetInput polls Keyboard.GetState itself for the toggle keys. Only the walking keys
            // use the keyboardState passed in here.
            GetInput(keyboardState, gameTime);

            ApplyPhysics(gameTime);

            if (IsAlive)
            {

                // HP can reach 0 without going through AddHealth's death path, for example through
                // SetHealthAndMana. This check catches that on the next Update.
                if (HP == 0) { OnKilled(); }

                // Horizontal movement wins over vertical. Speeds within 0.02 of zero count as
                // standing still, so residual drift does not keep the walk cycle running.
                if (Math.Abs(Velocity.X) - 0.02f > 0)
                {
                    sprite.PlayAnimation(runAnimation);

                    // Both horizontal directions play weapon_Left. Only viewDirection and the flip
                    // in Draw tell left from right.
                    if (Velocity.X > 0) { weaponSprite.PlayAnimation(weapon_Left); viewDirection = FaceDirection.Right; }
                    else if (Velocity.X < 0) { weaponSprite.PlayAnimation(weapon_Left); viewDirection = FaceDirection.Left; }
                }
                else if (Math.Abs(Velocity.Y) - 0.02f > 0) { 
                    // Tests movement_Y, the key input, rather than the sign of the velocity. While
                    // the player still drifts vertically after the key is released, neither branch
                    // runs and the previous animation keeps playing.
                    if (movement_Y == -1) { weaponSprite.PlayAnimation(weapon_Up); sprite.PlayAnimation(walk_upAnimation); viewDirection = FaceDirection.Up; }
                    else if (movement_Y == 1) { weaponSprite.PlayAnimation(weapon_Down); sprite.PlayAnimation(walk_downAnimation); viewDirection = FaceDirection.Down; }
                }
                else {
                    // The effect animation changes only in this standing-still branch. This works
                    // because TeleportTo zeroes velocity, so the next Update lands here and starts
                    // teleportAnimation.
                    if(this.effectIndex==EffectIndex.None){effectAnimation = noneAnimation;}
                    else if (this.effectIndex == EffectIndex.Teleport) { effectAnimation = teleportAnimation; }
                    weaponSprite.PlayAnimation(weapon_idle);
                    sprite.PlayAnimation(noneAnimation);
                    effectSprite.PlayAnimation(effectAnimation);
                    viewDirection = FaceDirection.Down;
                }
            }
            // Fixed debug text slots: 1, 2 and 5 are written here, 3 by ChangeBehavior and 4 by
            // ApplyPhysics.
            Debug.debugtext[1] = "FullGameTime: " + gameTime.TotalGameTime.ToString();
            Debug.debugtext[2] = "ElapsedGameTime: " + gameTime.ElapsedGameTime.ToString();
            Debug.debugtext[5] = "Player Position: " + TileIndex_X() + " | " + TileIndex_Y();

            // Clearing input here means GetInput must see a key held again on the next frame to
            // keep accelerating. Without this, movement would continue after the key is released.
            movement_X = 0.0f; movement_Y = 0.0f;
        }

        #endregion


        /// <summary>
        /// Turns key releases into behavior-dependent actions and held WASD keys into movement.
        /// Each key has a flag in the pressed-key fields so its action fires once per press.
        /// </summary>
        private void GetInput(KeyboardState keyboardState, GameTime gameTime)
        {
            // Update already zeroes both values, so these checks only matter if GetInput runs
            // without a preceding Update.
            if (Math.Abs(movement_X) < 0.5f) movement_X = 0.0f;
            if (Math.Abs(movement_Y) < 0.5f) movement_Y = 0.0f;

            // The toggles read live keyboard state here, while walking uses the state passed in.
            // Both usually show the same snapshot when Update is called with the current state.
            KeyboardState keyState = Keyboard.GetState();

            #region Inventory

            if (keyState.IsKeyDown(Keys.I)) { pressed_Key_I = true; }
            if (keyState.IsKeyUp(Keys.I) && pressed_Key_I == true) {
                if (currentBehavior == PlayerBehavior.Idle || currentBehavior== PlayerBehavior.NearObject) {
                    OpenInventory();
                } else if (currentBehavior == PlayerBehavior.Inventory) {
                    // A chest opened through interaction keeps InteractingObject set, which is how
                    // this branch knows it is showing the chest and not the plain inventory.
                    if (InteractingObject != null) {
                        if (InteractingObject.type != GameObjectType.Chest) {
                            CloseInventory();
                        } else if (InteractingObject.type == GameObjectType.Chest) { MessageManager.Add(new SystemMessage("Ansicht mit Backspace schließen", KindOfSystemMessage.Information)); }
                    } else { CloseInventory(); }
                }
                pressed_Key_I = false;
            }

            // Backspace closes only a chest view, through StopInteraction. It does nothing for
            // other objects or for the plain inventory.
            if(keyState.IsKeyDown(Keys.Back)) { pressed_Key_Backspace = true; }
            if(keyState.IsKeyUp(Keys.Back) && pressed_Key_Backspace==true) {
                    // In the Interacting case this reads InteractingObject.type without the null
                    // test that the Inventory case has.
                    if (currentBehavior == PlayerBehavior.Interacting || (currentBehavior == PlayerBehavior.Inventory && InteractingObject != null) )
                    { if (InteractingObject.type == GameObjectType.Chest) { StopInteraction(); } }
                    pressed_Key_Backspace = false;
            }
            #endregion

            #region Interaction

            // The E flag is cleared before the switch, so ResetInteractState, which
            // ShallInteract=false triggers, cannot be undone by a later assignment in this block.
            if (keyState.IsKeyDown(Keys.E)) { pressed_Key_E = true; }
            if (keyState.IsKeyUp(Keys.E) && pressed_Key_E) {
                pressed_Key_E = false;
                switch (currentBehavior) {
                    // While a second inventory (a container) is open, E does nothing; taking items
                    // is done with Enter instead.
                    case PlayerBehavior.Inventory: if (!InventoryMaster.DisplaySecondInventory) { ShallUseInventoryItem = true; } break;
                    // Toggled rather than set. A second press before the interaction starts
                    // cancels it and runs ResetInteractState.
                    case PlayerBehavior.NearObject: ShallInteract = !ShallInteract; break;
                }
            }

            #endregion

            #region Diverse
            // H opens the quest book from Idle or NearObject and closes it from QuestBook. Other
            // states ignore it.
            if (keyState.IsKeyDown(Keys.H)) { pressed_Key_H = true; }
            if (keyState.IsKeyUp(Keys.H) && pressed_Key_H) {
                    pressed_Key_H = false;
                    switch (currentBehavior) {
                        case PlayerBehavior.Idle: QuestMaster.OpenQuestBook(this.level); break;
                        case PlayerBehavior.NearObject: QuestMaster.OpenQuestBook(this.level); break;
                        case PlayerBehavior.QuestBook: QuestMaster.CloseQuestBook(level); break;
                    }
            }

            // K, F3 and F4 flip global display switches in any behavior.
            if (keyState.IsKeyDown(Keys.K)) { pressed_Key_K = true; }
            if (keyState.IsKeyUp(Keys.K) && pressed_Key_K) { pressed_Key_K = false; Global.ShowKeyBindings = !Global.ShowKeyBindings; }

            if (keyState.IsKeyDown(Keys.F3)) { pressed_Key_F3 = true; }
            if (keyState.IsKeyUp(Keys.F3)) { if (pressed_Key_F3) { Global.ShowDebugInformation = !Global.ShowDebugInformation; pressed_Key_F3 = false; } }

            if (keyState.IsKeyDown(Keys.F4)) { pressed_Key_F4 = true; }
            if (keyState.IsKeyUp(Keys.F4)) { if (pressed_Key_F4) { Global.HideLevelImage = !Global.HideLevelImage; pressed_Key_F4 = false; } }
            #endregion

            #region  Console
            // The flag needs Shift and C together, but the action runs when C is released, whether
            // or not Shift is still held.
            if (keyState.IsKeyDown(Keys.C) && keyState.IsKeyDown(Keys.LeftShift)) { pressed_Key_C = true; }
            if (keyState.IsKeyUp(Keys.C)) { if (pressed_Key_C) { UnEnableConsole(); pressed_Key_C = false; } }
            #endregion

            #region Movement keys

            #region switches for Movement in diaglogue, inventory and more frames, 

            // Arrow keys move the inventory selection frame in both Interacting and Inventory. Up
            // and Down also move the dialogue focus while Talking.
            if (keyState.IsKeyDown(Keys.Up)) { pressed_Key_Up = true; }
            if (keyState.IsKeyUp(Keys.Up) && pressed_Key_Up) { 
                switch (currentBehavior) {
                    case PlayerBehavior.Interacting:
                    case PlayerBehavior.Inventory:
                    InventoryMaster.MoveInventoryFrame(FaceDirection.Up, this);
                        break;
                    case PlayerBehavior.Talking: DialogueMaster.SwitchFocusToLastDialogueOption(); break;
                } 
                pressed_Key_Up = false;
            }


            if (keyState.IsKeyDown(Keys.Down)) { pressed_Key_Down = true; }
            if (keyState.IsKeyUp(Keys.Down) && pressed_Key_Down) { 
                switch (currentBehavior) {
                    case PlayerBehavior.Interacting:
                    case PlayerBehavior.Inventory:
                        InventoryMaster.MoveInventoryFrame(FaceDirection.Down, this);
                        break;
                    case PlayerBehavior.Talking: DialogueMaster.SwitchFocusToNextDialogueOption(); break;
                }
                pressed_Key_Down = false;
            }

            // Left and Right have no dialogue action, so they are ignored while Talking.
            if (keyState.IsKeyDown(Keys.Left)) { pressed_Key_Left = true; }
            if (keyState.IsKeyUp(Keys.Left) && pressed_Key_Left) {
                switch (currentBehavior) {
                    case PlayerBehavior.Interacting:
                    case PlayerBehavior.Inventory:
                        InventoryMaster.MoveInventoryFrame(FaceDirection.Left, this);
                        break;
                } 
                pressed_Key_Left = false;
            }

            if (keyState.IsKeyDown(Keys.Right)) { pressed_Key_Right = true; }
            if (keyState.IsKeyUp(Keys.Right) && pressed_Key_Right) { 
                switch (currentBehavior) {
                    case PlayerBehavior.Interacting:
                    case PlayerBehavior.Inventory:
                        InventoryMaster.MoveInventoryFrame(FaceDirection.Right, this);
                    break;
                }
                pressed_Key_Right = false;
            }

            // Enter takes the selected item from a container view, or confirms the focused
            // dialogue option.
            if (keyState.IsKeyDown(Keys.Enter)) { pressed_Key_Enter = true; }
            if (keyState.IsKeyUp(Keys.Enter) && pressed_Key_Enter) {
                switch (currentBehavior) {
                    // Taking an item is only flagged here; other code reads ShallTakeItem.
                    case PlayerBehavior.Inventory: if (InventoryMaster.DisplaySecondInventory){ShallTakeItem =true;} break;
                    case PlayerBehavior.Talking : DialogueMaster.SelectDialogueOption(level, gameTime); break;
                }
                pressed_Key_Enter = false;
            }
            #endregion

            #region Player Movement
            // Walking only works outside the overlays and conversations. A is checked before D and
            // any horizontal key before W or S, so only one axis moves per frame and diagonal
            // walking is impossible.
            if (currentBehavior == PlayerBehavior.Idle || currentBehavior == PlayerBehavior.NearObject)
                {//standard player movement
                    // Only axis values of exactly -1 or 1 are written, and Update reset both to 0,
                    // so movement is all or nothing with no analogue scaling.
                    if (keyboardState.IsKeyDown(Keys.A) || keyboardState.IsKeyDown(Keys.D)) {
                        if (keyboardState.IsKeyDown(Keys.A)) { if (movement_Y == 0) { viewDirection = FaceDirection.Left; } movement_X = -1.0f; } 
                        else if (keyboardState.IsKeyDown(Keys.D)) { if (movement_Y == 0) { viewDirection = FaceDirection.Right; } movement_X = 1.0f; }
                    }
                    else if (keyboardState.IsKeyDown(Keys.W) || keyboardState.IsKeyDown(Keys.S)) {
                        // The facing change depends on the other axis being zero; after Update's
                        // reset it is zero at this point.
                        if (keyboardState.IsKeyDown(Keys.W)) { if (movement_X == 0) { viewDirection = FaceDirection.Up; } movement_Y = -1.0f; } 
                        else if (keyboardState.IsKeyDown(Keys.S)) {  if (movement_X == 0) { viewDirection = FaceDirection.Down; } movement_Y = 1.0f; }
                    }
                }
            #endregion
            #endregion
        }

        /// <summary>
        /// Going through ChangeBehavior stores the prior behavior and resets the inventory frame
        /// position.
        /// </summary>
        private void OpenInventory() {
            ChangeBehavior(PlayerBehavior.Inventory);
        }

        /// <summary>
        /// Returns to the behavior saved when the overlay opened, for example NearObject if the
        /// inventory was opened next to a chest.
        /// </summary>
        private void CloseInventory() {
            ChangeBehavior(lastBehaviorBeforeOverlay);
        }

        /// <summary>
        /// Toggles the console. Leaving it goes back to lastBehaviorBeforeOverlay, which Console
        /// itself never sets, so it holds whatever the last Inventory or QuestBook entry stored.
        /// </summary>
        public void UnEnableConsole() {
            if (currentBehavior == PlayerBehavior.Console) { ChangeBehavior(lastBehaviorBeforeOverlay); } 
            else { ChangeBehavior(PlayerBehavior.Console); }
        }

        #region Physics
        /// <summary>
        /// Per-axis movement: add input acceleration scaled by frame time, damp by the ground drag
        /// factor, clamp to the maximum speed, move, round to whole pixels, resolve collisions,
        /// then zero each axis that did not change.
        /// </summary>
        public void ApplyPhysics(GameTime gameTime) {
            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;
            
            //updates the last position to check for collisions
            previousPosition = RealPosition;

            //horizontal and vertical movement
            velocity.X += movement_X * Global.MoveAcceleration_Player * elapsed;
            // Acceleration uses frame time, but the drag multiplier below is applied once per
            // call, so how fast the player slows depends on the frame rate.
            velocity.Y += movement_Y * Global.MoveAcceleration_Player * elapsed;

            velocity.X *= Global.GroundDragFactor;
            velocity.Y *= Global.GroundDragFactor;

            // Clamping each axis on its own means the speed limit applies per axis.
            velocity.X = MathHelper.Clamp(velocity.X, -Global.MaxMoveSpeed, Global.MaxMoveSpeed); //sets a maximum
            velocity.Y = MathHelper.Clamp(velocity.Y, -Global.MaxMoveSpeed, Global.MaxMoveSpeed);

            //Updates the RealPosition based on the unit/second velocity times the amount of seconds elapsed this update
            RealPosition += velocity * elapsed;
            // Rounding keeps the position on whole pixels, which matches the integer Rectangle
            // that BoundingRectangle builds.
            RealPosition =
                new Vector2((float)Math.Round(RealPosition.X), (float)Math.Round(RealPosition.Y));
            //If colliding - perform the following action
            Debug.debugtext[4] = velocity.X.ToString() + " " + velocity.Y.ToString();
            // Collision handling works on the already moved and rounded position and pushes it
            // back out, so it sees at most one frame of overlap.
            HandleCollisions();

            //If the collision stopped us from moving, reset the velocity to zero
            if (RealPosition.X == previousPosition.X) { velocity.X = 0.0f; };
            // This also catches motion too small to survive rounding, not only collisions. For
            // example, velocity 20 over 1/60 s moves 0.33 px, which rounds back to the same X and
            // so zeroes velocity.X.
            if (RealPosition.Y == previousPosition.Y) { velocity.Y = 0.0f; };

        }

        #region CollisionStuff


        /// <summary>
        /// Pushes the player out of tile colliders next to the reference tile, checking only the
        /// side the player faces. The row above is fetched every call; the row below only when
        /// facing Down. Tiles with a zero-width Collider have no collider and are skipped.
        /// </summary>
        private void HandleCollisions()
        {
            // Neighbour indices may be -1 or one past the map edge; Level.GetKindOfObjectAt
            // receives them unchanged.
            objectCurrent = level.GetKindOfObjectAt(TileIndex_X(), TileIndex_Y());
            objectTopRight = level.GetKindOfObjectAt(TileIndex_X() + 1, TileIndex_Y() - 1);
            objectTop = level.GetKindOfObjectAt(TileIndex_X(), TileIndex_Y() - 1);

            objectRight = level.GetKindOfObjectAt(TileIndex_X() + 1, TileIndex_Y());

            objectTopLeft = level.GetKindOfObjectAt(TileIndex_X() - 1, TileIndex_Y() - 1);
            objectLeft = level.GetKindOfObjectAt(TileIndex_X() - 1, TileIndex_Y());

            // Only the facing direction is resolved. A player moving against its facing, which
            // Update can leave after a stop, is not pushed on that axis.
            switch (viewDirection) {
                case (FaceDirection.Down):

                    // The row below is refetched only here, and objectCurrent is read again
                    // although it was just fetched above.
                    objectDown = level.GetKindOfObjectAt(TileIndex_X(), TileIndex_Y() + 1);
                    objectCurrent = level.GetKindOfObjectAt(TileIndex_X(), TileIndex_Y());
                    objectDownleft = level.GetKindOfObjectAt(TileIndex_X() - 1, TileIndex_Y() + 1);
                    objectDownRight = level.GetKindOfObjectAt(TileIndex_X() + 1, TileIndex_Y() + 1);

                    Vector2 vectorDepth;

                    // The LeftOffset sign says which neighbouring column the 60-pixel body
                    // overlaps: positive means it reaches the left neighbour, negative the right,
                    // and zero means it is aligned so only the current and lower tiles matter.
                    if (this.LeftOffset() > 0) {
                        // A collider counts only if it starts left of the right-hand probe and its
                        // top edge is above the feet. The player is then lifted by the vertical
                        // overlap, for example a collider top at y 1590 with feet at 1600 raises
                        // the player by about 10 px.
                        if (objectCurrent.Collider.Width > 0) {if (objectCurrent.Collider.Location.X < PointRightHand.X) {
                                Vector2 v1 = new Vector2(PointRightHand.X, PointBetweenLegs.Y);
                                Vector2 v2 = new Vector2(v1.X, objectCurrent.Collider.Y);
                                vectorDepth = v2 - v1;
                                if (objectCurrent.Collider.Y < PointBetweenLegs.Y) {
                                    Vector2 intersectionDepth = BoundingRectangle.GetIntersectionDepth(objectCurrent.Collider);
                                    float realDepth = Math.Abs(intersectionDepth.Y);
                                    // Always moves the player up, using the absolute overlap.
                                    // Facing Down therefore always resolves by pushing back toward
                                    // the top.
                                    RealPosition = new Vector2(RealPosition.X, RealPosition.Y - (realDepth));
                                }
                            }
                        }
                        if (objectDown.Collider.Width > 0) { if (objectDown.Collider.Location.X < PointRightHand.X) { 
                                Vector2 v1 = new Vector2(PointRightHand.X, PointBetweenLegs.Y);
                                Vector2 v2 = new Vector2(v1.X, objectDown.Collider.Y);
                                vectorDepth = v2 - v1;
                                if (objectDown.Collider.Y < PointBetweenLegs.Y) {
                                    Vector2 intersectionDepth = BoundingRectangle.GetIntersectionDepth(objectDown.Collider);
                                    float realDepth = Math.Abs(intersectionDepth.Y);
                                    RealPosition = new Vector2(RealPosition.X, RealPosition.Y - (realDepth));
                                }
                            }
                        }
                        // This branch needs the collider to start right of the right-hand point,
                        // unlike the other lower tiles, which need it to start left of that point.
                        if (objectDownRight.Collider.Width > 0) { 
                            if (objectDownRight.Collider.Location.X>PointRightHand.X) { 
                                if (objectDownRight.Collider.Y < PointBetweenLegs.Y) {
                                    Vector2 intersectionDepth = BoundingRectangle.GetIntersectionDepth(objectDownRight.Collider);
                                    float realDepth = Math.Abs(intersectionDepth.Y);
                                    RealPosition = new Vector2(RealPosition.X, RealPosition.Y - (realDepth));
                                }
                            }
                        }
                        // A left neighbour counts when its right edge reaches past the left-hand
                        // probe.
                        if (objectLeft.Collider.Width > 0) { 
                            if (objectLeft.Collider.Width + objectLeft.Collider.Location.X > PointLeftHand.X) { 
                                if (objectLeft.Collider.Y < PointBetweenLegs.Y) {
                                    Vector2 intersectionDepth = BoundingRectangle.GetIntersectionDepth(objectLeft.Collider);
                                    float realDepth = Math.Abs(intersectionDepth.Y);
                                    RealPosition = new Vector2(RealPosition.X, RealPosition.Y - (realDepth));
                                }
                            }
                        } 
                        if (objectDownleft.Collider.Width > 0) {
                            if (objectDownleft.Collider.Width + objectDownleft.Collider.Location.X > PointLeftHand.X) {
                                Vector2 v1 = new Vector2(PointLeftHand.X, PointBetweenLegs.Y);
                                Vector2 v2 = new Vector2(PointLeftHand.X, objectDownleft.Collider.Y);
                                if (objectDownleft.Collider.Y < PointBetweenLegs.Y) {
                                    Vector2 intersectionDepth = BoundingRectangle.GetIntersectionDepth(objectDownleft.Collider);
                                    float realDepth = Math.Abs(intersectionDepth.Y);
                                    RealPosition = new Vector2(RealPosition.X, RealPosition.Y - (realDepth));
                                }
                            }
                        }
                } else if(this.LeftOffset()<0) {
                        // Mirror of the positive case: current-tile colliders must extend past the
                        // left-hand point, and the right-side neighbours are tested instead of the
                        // left ones.
                        if (objectCurrent.Collider.Width > 0) {if (objectCurrent.Collider.Location.X + objectCurrent.Collider.Width > PointLeftHand.X) {
                                Vector2 v1 = new Vector2(PointLeftHand.X, PointBetweenLegs.Y);
                                Vector2 v2 = new Vector2(v1.X, objectCurrent.Collider.Y);
                                vectorDepth = v2 - v1;
                                if (objectCurrent.Collider.Y < PointBetweenLegs.Y) {
                                    Vector2 intersectionDepth = BoundingRectangle.GetIntersectionDepth(objectCurrent.Collider);
                                    float realDepth = Math.Abs(intersectionDepth.Y);
                                    RealPosition = new Vector2(RealPosition.X, RealPosition.Y - (realDepth));
                                }
                            }
                        }
                        if (objectDown.Collider.Width > 0) { if (objectDown.Collider.Location.X < PointRightHand.X) {
                                Vector2 v1 = new Vector2(PointRightHand.X, PointBetweenLegs.Y);
                                Vector2 v2 = new Vector2(v1.X, objectDown.Collider.Y);
                                vectorDepth = v2 - v1;
                                if (objectDown.Collider.Y < PointBetweenLegs.Y) {
                                    Vector2 intersectionDepth = BoundingRectangle.GetIntersectionDepth(objectDown.Collider);
                                    float realDepth = Math.Abs(intersectionDepth.Y);
                                    RealPosition = new Vector2(RealPosition.X, RealPosition.Y - (realDepth));
                                }
                            }
                        }
                        if (objectRight.Collider.Width > 0) { if (objectRight.Collider.Location.X < PointRightHand.X) { 
                                if (objectRight.Collider.Y < PointBetweenLegs.Y) {
                                    Vector2 intersectionDepth = BoundingRectangle.GetIntersectionDepth(objectRight.Collider);
                                    float realDepth = Math.Abs(intersectionDepth.Y);
                                    RealPosition = new Vector2(RealPosition.X, RealPosition.Y - (realDepth));
                                }
                            }
                        } 
                        if (objectDownRight.Collider.Width > 0) { if (objectDownRight.Collider.Location.X < PointRightHand.X) { 
                                Vector2 v1 = new Vector2(PointRightHand.X, PointBetweenLegs.Y);
                                Vector2 v2 = new Vector2(PointRightHand.X, objectDownRight.Collider.Y);
                                vectorDepth = v2 - v1;
                                if (objectDownRight.Collider.Y < PointBetweenLegs.Y) {
                                    Vector2 intersectionDepth = BoundingRectangle.GetIntersectionDepth(objectDownRight.Collider);
                                    float realDepth = Math.Abs(intersectionDepth.Y);
                                    RealPosition = new Vector2(RealPosition.X, RealPosition.Y - (realDepth));
                                }
                            }
                        } 
                } else if (this.LeftOffset() == 0) {
                        // Aligned case: only the current and lower tiles are tested.
                        if (objectCurrent.Collider.Width > 0) {if (objectCurrent.Collider.Location.X < PointRightHand.X) {
                                Vector2 v1 = new Vector2(PointBetweenLegs.X, objectCurrent.Collider.Y);
                                vectorDepth = v1 - PointBetweenLegs;
                                if (objectCurrent.Collider.Y < PointBetweenLegs.Y) {
                                    Vector2 intersectionDepth = BoundingRectangle.GetIntersectionDepth(objectCurrent.Collider);
                                    float realDepth = Math.Abs(intersectionDepth.Y);
                                    RealPosition = new Vector2(RealPosition.X, RealPosition.Y - (realDepth));
                                }
                            }
                        }
                        if (objectDown.Collider.Width > 0) { if (objectDown.Collider.Location.X < PointRightHand.X) { 
                                Vector2 v1 = new Vector2(PointRightHand.X, PointBetweenLegs.Y);
                                Vector2 v2 = new Vector2(v1.X, objectDown.Collider.Y);
                                vectorDepth = v2 - v1;
                                if (objectDown.Collider.Y < PointBetweenLegs.Y) {
                                    Vector2 intersectionDepth = BoundingRectangle.GetIntersectionDepth(objectDown.Collider);
                                    float realDepth = Math.Abs(intersectionDepth.Y);
                                    RealPosition = new Vector2(RealPosition.X, RealPosition.Y - (realDepth));
                                }
                            }
                        }
                }
                    break;


                #region Up

                // Facing Up tests against the head point 64 px above the feet. A collider counts
                // when its bottom edge is below that point, and the player moves by the signed Y
                // depth that GetIntersectionDepth reports.
                case FaceDirection.Up:
                    objectTop = level.GetKindOfObjectAt(TileIndex_X(), TileIndex_Y() - 1);
                    if (this.LeftOffset() > 0) {
                        // This local hides the field of the same name; the field keeps the value
                        // fetched at the top of HandleCollisions.
                        MapObject objectTopLeft = level.GetKindOfObjectAt(TileIndex_X() - 1, TileIndex_Y() - 1);
                        Vector2 LeftVecDepth; LeftVecDepth = new Vector2();
                        if (objectTop.Collider.Width > 0) {
                            if (objectTop.Collider.Location.X < PointRightHand.X) {
                                Vector2 v1 = new Vector2(PointRightHand.X, PointAboveHead.Y);
                                Vector2 v2 = new Vector2(v1.X, objectTop.Collider.Y + objectTop.Collider.Height);
                                vectorDepth = v2 - v1;
                                if (objectTop.Collider.Y + objectTop.Collider.Height > PointAboveHead.Y) {
                                    Vector2 intersectionDepth = BoundingRectangle.GetIntersectionDepth(objectTop.Collider);
                                    float realDepth = Math.Abs(intersectionDepth.Y);
                                    // Adds the signed depth rather than its absolute value, unlike
                                    // the Down case, so the direction of the push comes from
                                    // GetIntersectionDepth.
                                    RealPosition = new Vector2(RealPosition.X, RealPosition.Y + intersectionDepth.Y);
                                }
                            }
                        }
                        if (objectTopLeft.Collider.Width > 0) {
                            if (objectTopLeft.Collider.Width + objectTopLeft.Collider.Location.X > PointLeftHand.X) {
                                Vector2 v1 = new Vector2(PointLeftHand.X, PointAboveHead.Y);
                                Vector2 v2 = new Vector2(PointLeftHand.X, objectTopLeft.Collider.Y + objectTopLeft.Collider.Height);
                                LeftVecDepth = v2 - v1;
                                if (objectTopLeft.Collider.Y + objectTopLeft.Collider.Height > PointAboveHead.Y) {
                                    Vector2 intersectionDepth = BoundingRectangle.GetIntersectionDepth(objectTopLeft.Collider);
                                    float realDepth = Math.Abs(intersectionDepth.Y);
                                    RealPosition = new Vector2(RealPosition.X, RealPosition.Y + intersectionDepth.Y);
                                }
                            }
                        }
                    } else if (this.LeftOffset() < 0) {
                        // Also a local that hides the field with the same neighbour's value; when
                        // the left offset is negative, the top-right tile is the one the body
                        // reaches into.
                        MapObject objectTopRight = level.GetKindOfObjectAt(TileIndex_X() + 1, TileIndex_Y() - 1);
                        if (objectTop.Collider.Width > 0) {
                            if (objectTop.Collider.Location.X + objectTop.Collider.Width > PointLeftHand.X) {
                                Vector2 v1 = new Vector2(PointLeftHand.X, PointAboveHead.Y);
                                Vector2 v2 = new Vector2(v1.X, objectTop.Collider.Y + objectTop.Collider.Height);
                                vectorDepth = v2 - v1;
                                if (objectTop.Collider.Y + objectTop.Collider.Height > PointAboveHead.Y) {
                                    Vector2 intersectionDepth = BoundingRectangle.GetIntersectionDepth(objectTop.Collider);
                                    float realDepth = Math.Abs(intersectionDepth.Y);
                                    RealPosition = new Vector2(RealPosition.X, RealPosition.Y + intersectionDepth.Y);
                                }
                            }
                        }
                        if (objectTopRight.Collider.Width > 0) {
                            if (objectTopRight.Collider.Location.X < PointRightHand.X) {
                                Vector2 v1 = new Vector2(PointRightHand.X, PointAboveHead.Y);
                                Vector2 v2 = new Vector2(PointRightHand.X, objectTopRight.Collider.Y + objectTopRight.Collider.Height);
                                vectorDepth = v2 - v1;
                                if (objectTopRight.Collider.Y + objectTopRight.Collider.Height > PointAboveHead.Y) {
                                    Vector2 intersectionDepth = BoundingRectangle.GetIntersectionDepth(objectTopRight.Collider);
                                    float realDepth = Math.Abs(intersectionDepth.Y);
                                    RealPosition = new Vector2(RealPosition.X, RealPosition.Y + intersectionDepth.Y);
                                }
                            }
                        }
                    } else if (this.LeftOffset() == 0) {
                        if (objectTop.Collider.Width > 0) {
                            if (objectTop.Collider.Location.X < PointRightHand.X) {
                                Vector2 v1 = new Vector2(PointAboveHead.X, objectTop.Collider.Y + objectTop.Collider.Height);
                                vectorDepth = v1 - PointAboveHead;
                                if (objectTop.Collider.Y + objectTop.Collider.Height > PointAboveHead.Y) {
                                    Vector2 intersectionDepth = BoundingRectangle.GetIntersectionDepth(objectTop.Collider);
                                    float realDepth = Math.Abs(intersectionDepth.Y);
                                    RealPosition = new Vector2(RealPosition.X, RealPosition.Y + intersectionDepth.Y);
                                }
                            }
                        }
                    }
                    break;

                #endregion

                #region Left

                // Facing Left tests the top, current, left and top-left tiles. A collider counts
                // when its right edge is past the left-hand point and it lies above the feet, or
                // for the top-left tile below the head. The player moves along X only.
                case FaceDirection.Left:
                    if (objectTop.Collider.Width > 0) {
                        if (objectTop.Collider.X + objectTop.Collider.Width > PointLeftHand.X && objectTop.Collider.Y < PointBetweenLegs.Y) {
                            Vector2 intersectionDepth = BoundingRectangle.GetIntersectionDepth(objectTop.Collider);
                            float realDepth = Math.Abs(intersectionDepth.X);

                            // The signed X depth is added here, so the push direction comes from
                            // GetIntersectionDepth.
                            RealPosition = new Vector2(RealPosition.X + intersectionDepth.X, RealPosition.Y);
                        }
                    }
                    if (objectCurrent.Collider.Width > 0) {
                        if (objectCurrent.Collider.X + objectCurrent.Collider.Width > PointLeftHand.X && objectCurrent.Collider.Y < PointBetweenLegs.Y) {
                            Vector2 intersectionDepth = BoundingRectangle.GetIntersectionDepth(objectCurrent.Collider);
                            float realDepth = Math.Abs(intersectionDepth.X);
                            RealPosition = new Vector2(RealPosition.X + intersectionDepth.X, RealPosition.Y);
                        }
                    }
                    if (objectLeft.Collider.Width > 0) {
                        if (objectLeft.Collider.X + objectLeft.Collider.Width > PointLeftHand.X && objectLeft.Collider.Y < PointBetweenLegs.Y) {
                            Vector2 intersectionDepth = BoundingRectangle.GetIntersectionDepth(objectLeft.Collider);
                            float realDepth = Math.Abs(intersectionDepth.X);
                            RealPosition = new Vector2(RealPosition.X + intersectionDepth.X, RealPosition.Y);
                        }
                    } if (objectTopLeft.Collider.Width > 0) {
                        if (objectTopLeft.Collider.X + objectTopLeft.Collider.Width > PointLeftHand.X && objectTopLeft.Collider.Y + objectTopLeft.Collider.Height > PointAboveHead.Y) {
                            Vector2 intersectionDepth = BoundingRectangle.GetIntersectionDepth(objectTopLeft.Collider);
                            float realDepth = Math.Abs(intersectionDepth.X);
                            // The top-left tile adds the absolute depth, which always moves the
                            // player right, away from a wall on the left.
                            RealPosition = new Vector2(RealPosition.X + realDepth, RealPosition.Y);
                        }
                    }
                    break;

                #endregion

                #region Right

                // Facing Right mirrors the Left case with the right-hand point and right-side
                // tiles, always subtracting the absolute X depth so the player moves left.
                case FaceDirection.Right:
                    if (objectTop.Collider.Width > 0) {
                        if (objectTop.Collider.X < PointRightHand.X && objectTop.Collider.Y < PointBetweenLegs.Y) {
                            Vector2 intersectionDepth = BoundingRectangle.GetIntersectionDepth(objectTop.Collider);
                            float realDepth = Math.Abs(intersectionDepth.X);
                            // Subtracting the absolute depth means a collider to the right can
                            // only push the player left, never pull it further right.
                            RealPosition = new Vector2(RealPosition.X - realDepth, RealPosition.Y);
                        }
                    }
                    if (objectCurrent.Collider.Width > 0) {
                        if (objectCurrent.Collider.X < PointRightHand.X && objectCurrent.Collider.Y < PointBetweenLegs.Y) {
                            Vector2 intersectionDepth = BoundingRectangle.GetIntersectionDepth(objectCurrent.Collider);
                            float realDepth = Math.Abs(intersectionDepth.X);
                            RealPosition = new Vector2(RealPosition.X - realDepth, RealPosition.Y);
                        }
                    }
                    if (objectRight.Collider.Width > 0) {
                        if (objectRight.Collider.X < PointRightHand.X && objectRight.Collider.Y < PointBetweenLegs.Y) {
                            Vector2 intersectionDepth = BoundingRectangle.GetIntersectionDepth(objectRight.Collider);
                            float realDepth = Math.Abs(intersectionDepth.X);
                            RealPosition = new Vector2(RealPosition.X - realDepth, RealPosition.Y);
                        }
                    }
                    if (objectTopRight.Collider.Width > 0) {
                        if (objectTopRight.Collider.X < PointRightHand.X && objectTopRight.Collider.Y + objectTopRight.Collider.Height > PointAboveHead.Y) {
                            Vector2 intersectionDepth = BoundingRectangle.GetIntersectionDepth(objectTopRight.Collider);
                            float realDepth = Math.Abs(intersectionDepth.X);
                            RealPosition = new Vector2(RealPosition.X - realDepth, RealPosition.Y);
                        }
                    }
                    break;

                    #endregion
            }
        }

        #endregion

        #region Behavior and Player State
        /// <summary>
        /// Central state switch. Entering Inventory or QuestBook resets the inventory frame and
        /// stores the prior behavior; Interacting and NearObject set CanInteract; every call sets
        /// currentBehavior and updates debug slot 3.
        /// </summary>
        public void ChangeBehavior(PlayerBehavior _new) {
            switch (_new) {
                case (PlayerBehavior.Inventory):
                case (PlayerBehavior.QuestBook):
                    InventoryMaster.ResetFramePosition();
                    lastBehaviorBeforeOverlay = currentBehavior;
                    break;
                case (PlayerBehavior.Interacting):
                    // CanInteract goes false while an interaction runs and back to true when the
                    // player is NearObject again. Idle leaves it unchanged.
                    CanInteract = false;
                    break;
                case (PlayerBehavior.NearObject):
                    CanInteract = true;
                    break;
            }
            // Assigned after the switch so the cases above still see the previous behavior.
            currentBehavior = _new;
            Debug.debugtext[3] = "Player Behavior: " + currentBehavior.ToString();
        }

        /// <summary>
        /// Moves instantly and clears velocity so ApplyPhysics does not carry momentum to the
        /// target. Facing Down and the Teleport effect make the next idle Update play the teleport
        /// animation.
        /// </summary>
        public void TeleportTo(Vector2 target) {
            // Assigning false also runs ResetInteractState, dropping any half-finished E press or
            // dialogue selection.
            ShallInteract = false;
            HasTeleported = true;
            RealPosition = target;
            velocity = new Vector2(0, 0);
            viewDirection = FaceDirection.Down;
            effectIndex = EffectIndex.Teleport;
        }

        #endregion
        #endregion

        #region Health stuff
        /// <summary>
        /// Clears the E release latch so a key held during the state change does not fire later,
        /// and sets the dialogue selection back to the first option.
        /// </summary>
        public void ResetInteractState() {
            pressed_Key_E = false; DialogueMaster.DiaOptionSelectionIndex = 0;
        }

        /// <summary>
        /// Sets both values directly, with no 0–100 clamp, no sounds and no death check.
        /// </summary>
        public void SetHealthAndMana(int HP, int MP) { this._HP = HP; this._MP = MP; }

        /// <summary>
        /// Positive amounts queue the heal sound and cap at 100; negative amounts queue the loss
        /// sound and floor at 0; zero does nothing. For example, 80+30 gives 100, and 10−15 gives 0
        /// and calls OnKilled.
        /// </summary>
        public void AddHealth(int amount)
        {
            if(amount>0) { DialogueMaster.AddSentenceToQue(new Sentence(Sound_AddHeal, "")); 
                if (this.HP + amount > 100) { _HP = 100; } else { _HP = HP + amount; }
            } else if (amount<0) { DialogueMaster.AddSentenceToQue(new Sentence(Sound_LooseHealOrMana, "")); 
                // A hit that lands exactly on 0, such as 10−10, takes the else branch and does not
                // call OnKilled here; Update's HP==0 check catches it.
                if (this.HP + amount < 0) { _HP = 0; OnKilled(); } else { _HP = (HP + amount);}
            }
        }

        /// <summary>
        /// Same rules as AddHealth with a 0–100 range, except that reaching 0 mana has no further
        /// effect.
        /// </summary>
        public void AddMana(int amount) { if(amount>0) { 
            DialogueMaster.AddSentenceToQue(new Sentence(Sound_AddMana, ""));
            if(this.MP + amount> 100) { _MP = 100; } else { _MP = (MP + amount); }
            } else if (amount<0) { DialogueMaster.AddSentenceToQue(new Sentence(Sound_LooseHealOrMana, ""));
            if(this.MP + amount<0) { _MP = 0; } else { _MP=(MP + amount); } }
        }

        #endregion

        #region Interaction
        /// <summary>
        /// Called when the player comes near a world object. The object becomes both the
        /// interaction target and the collider object that StopInteraction notifies.
        /// </summary>
        public void EnterObject(GameObject o) {
            ChangeBehavior(PlayerBehavior.NearObject);
            this.InteractingObject = o;
            this.colliderObject = o;
        }

        /// <summary>
        /// Assigns currentBehavior directly instead of calling ChangeBehavior, so CanInteract and
        /// the debug behavior text are not updated when an NPC is met.
        /// </summary>
        public void OnMeetCharacter(NPC c) {
            this.currentBehavior = PlayerBehavior.NearObject;
            colliderNPC = c;
        }

        /// <summary>
        /// Falls back to NearObject, then lets the NPC or object close its own view; the NPC takes
        /// priority when both are set. With neither, it closes the player inventory and goes to
        /// Idle.
        /// </summary>
        public void StopInteraction() {
            ChangeBehavior(PlayerBehavior.NearObject);

            if (colliderNPC != null) { colliderNPC.OnStopInteract(); } 
            else if (colliderObject != null) { colliderObject.OnStopInteract();  } 
            else {InventoryMaster.ClosePlayerInventory();  ChangeBehavior(PlayerBehavior.Idle); }
        }

        /// <summary>
        /// Clears only colliderObject; InteractingObject keeps the last object.
        /// </summary>
        public void LeaveObject() {
            ChangeBehavior(PlayerBehavior.Idle);
            colliderObject = null;
        }

        public void LeaveCharacter() {
            ChangeBehavior(PlayerBehavior.Idle);
            this.colliderNPC = null;
        }

        /// <summary>
        /// ChangeBehavior(Interacting) also sets CanInteract to false.
        /// </summary>
        public void StartInteractionWithObject(GameObject target) {
            this.colliderObject = target;
            ChangeBehavior(PlayerBehavior.Interacting);
        }

        /// <summary>
        /// Clears the pending interaction flag first, which also resets the dialogue selection
        /// index, then enters Talking.
        /// </summary>
        public void StartInteractionWithCharacter() {
            ShallInteract = false;
            ChangeBehavior(PlayerBehavior.Talking); 

            // The greeting is queued before the options are built, so it plays ahead of the
            // conversation choices.
            DialogueMaster.AddSentenceToQue(this.Dial_SayHello());
            DialogueMaster.CreateDialogueOptions(this, this.colliderNPC);  
        }
        #endregion

        #region GameOver
        /// <summary>
        /// Only marks the player dead; Update keeps running input and physics, and nothing here
        /// resets HP or state.
        /// </summary>
        public void OnKilled() { IsAlive = false; }

        #endregion
        #region Drawing

        /// <summary>
        /// Draws body, weapon and effect at the feet position, with the sprites mirrored while
        /// moving right. Debug markers are added only when the global debug switch is on.
        /// </summary>
        public void Draw(GameTime gameTime, SpriteBatch spriteBatch, Vector2 globalReference)
        {
            // The flip is only changed while X velocity is non-zero, so vertical walking keeps the
            // last horizontal orientation.
            if (Velocity.X > 0) { flip = SpriteEffects.FlipHorizontally; }
            else if (Velocity.X < 0) { flip = SpriteEffects.None; }

            // Compares the raw velocity, not Update's 0.02 threshold. Because ApplyPhysics zeroes
            // each axis that did not move, a stop usually shows the idle texture on the next draw.
            if (velocity == Vector2.Zero) { spriteBatch.Draw(idleTexture, TexturePosition, Color.White); }
            else { sprite.Draw(gameTime, spriteBatch, RealPosition, flip); }

            weaponSprite.Draw(gameTime, spriteBatch, RealPosition, flip);

            //Effects
            effectSprite.Draw(gameTime, spriteBatch, RealPosition, flip);
            // The effect is ended here, during drawing, once the effect sprite passes frame 6. The
            // next idle Update then switches effectAnimation back to noneAnimation.
            if (effectIndex != EffectIndex.None) { if (effectSprite.FrameIndex > 6) { effectIndex = EffectIndex.None; } }

            // Arrow markers show the feet point, the texture origin and the four corners of
            // BoundingRectangle, each in its own colour.
            if (Global.ShowDebugInformation)
            {
                DrawDebugInformation(spriteBatch);

                spriteBatch.Draw(arrowTex, RealPosition, Color.White); //"Position Vector - WHITE - Player = x:BOT_CENTER / y: FEET "
                spriteBatch.Draw(arrowTex, TexturePosition, Color.DarkViolet); //"Bottom Left: First spawn Point - PURPLE"

                spriteBatch.Draw(arrowTex, BoundingRectangle.Location.ToVector2() + new Vector2(BoundingRectangle.Width, 0) //"Right - TURQUOISE - BodyBounding = x: RIGHT BODY / y: BOT_HEAD "
                , Color.Turquoise);
                spriteBatch.Draw(arrowTex, BoundingRectangle.Location.ToVector2(), Color.LightGreen); //"Real Position - GREEN - BodyBounding = x: TOP_HEAD / y: TOP_HEAD "
                spriteBatch.Draw(arrowTex, BoundingRectangle.Location.ToVector2() + new Vector2(0, BoundingRectangle.Height), Color.Blue); //"Bottom Left - BLUE - BodyBounding = x: BOT_BODY / y: BOT_LEG "
                spriteBatch.Draw(arrowTex, BoundingRectangle.Location.ToVector2() + new Vector2(BoundingRectangle.Width, BoundingRectangle.Height), Color.YellowGreen); //"Bottom Right - YELLOW GREEN - BodyBounding = x: RIGHT_BODY / y: BOT_LEG "
            }
        }

        /// <summary>
        /// Draws the player frame texture at the uninset 64×64 corner with red tint and layer depth
        /// 0.2.
        /// </summary>
        public void DrawDebugInformation(SpriteBatch batch)
        {
            batch.Draw(recText_player, BoundingRectanglePosition(), null, Color.Red,
        0.0f, new Vector2(0, 0), 1, SpriteEffects.None, 0.2f);
        }
        #endregion
    }
}
