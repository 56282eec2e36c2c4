/*
 * Provides the shared behaviour of every non-player character. It loads a sprite and sound set per
 * character type, runs a state machine that alternates idling and waiting on randomized timers,
 * resolves tile collisions, and renders the character with a quest or debug icon. Each frame,
 * Update reads the player's distance and the current behaviour and calls ApplyPhysics only while
 * idle. ApplyPhysics integrates velocity and then calls HandleCollisions to push RealPosition out
 * of nearby tile colliders. The interaction entry points only switch currentBehavior and queue
 * sentences, so Update and Draw pick up the change on the next frame. LoadContent needs level and
 * typeNPC set first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Audio;

namespace RolePlaying
{
    /// <summary>
    /// Subclasses supply the Text_ methods, and NewFromXml chooses the subclass from the XML type
    /// attribute.
    /// </summary>
    public  abstract class NPC
    {
        // lade hier die Infos von xml
        public CharacterInformation Load_Information;

        /// <summary>
        /// Filled through GiveItem, which merges entries of the same item type into the existing
        /// entry instead of adding a second one.
        /// </summary>
        public List<Item> Inventory = new List<Item>();
        /// <summary>
        /// Starts as Left, but LoadContent resets it to Down. HandleCollisions uses it to choose
        /// which neighbour cells are tested, and Draw uses it to choose the walk animation and
        /// mirroring.
        /// </summary>
        public FaceDirection viewDirection = FaceDirection.Left;

        /// <summary>
        /// Bounds in seconds for the wait moment drawn by GenerateNewMoment with index 0.
        /// Random.Next excludes the upper bound, so the delay is 3 to 6 whole seconds.
        /// </summary>
        public const int maxTimeToCreateNewRandom = 7;
        public const int minTimeToCreateNewRandom = 3;

        /// <summary>
        /// Bounds for index 1 of GenerateNewMoment, which narrows them before drawing.
        /// </summary>
        public const int maxTimeToWaitTillTurn = 20;
        public const int minTimeToWaitTillTurn = 7;

        /// <summary>
        /// _timeToContinue holds the game-time second at which a Waiting NPC returns to Idle.
        /// _timeToWait holds the second at which an Idle NPC stops to wait. Both start at 0, so the
        /// first Idle update already passes its check and enters Waiting.
        /// </summary>
        private float _timeToContinue = 0.0f;
        private float _timeToWait = 0.0f;

        /// <summary>
        /// Movement input that ApplyPhysics scales by 7500. Update clears both to zero at the end
        /// of every frame and whenever it runs the Waiting state.
        /// </summary>
        private float movement_X;
        private float movement_Y;

        const float MaxWaitTime = 0.5f;

        /// <summary>
        /// Backing field of Velocity, changed per component in place by ApplyPhysics. Draw treats
        /// exactly zero as standing still and anything else as moving.
        /// </summary>
        private Vector2 velocity;

        /// <summary>
        /// Draw calls PlayAnimation on this player for walking and attacking before drawing it.
        /// </summary>
        public AnimationPlayer sprite;
        public Texture2D effectTexture;
        public Texture2D idleTexture;
        /// <summary>
        /// Loaded only for the nerd type, so it stays null for the others. Draw's null check then
        /// skips the static body texture during PrepareAttack and Attack.
        /// </summary>
        public Texture2D prepareAttackTexture;

        public Animation walk_upAnimation;
        public Animation walk_downAnimation;
        public Animation walk_Animation;
        public Animation attackAnimation;

        public bool IsOnTeleport { get; set; }
        public bool ShallInteract { get; set; }
        public bool CanInteract { get; set; }



        /// <summary>
        /// Neighbour cells cached by HandleCollisions around the cell under ReferencePosition. The
        /// three Down fields are refreshed only while facing down; otherwise they keep the values
        /// from the last down-facing call.
        /// </summary>
        public MapObject objectCurrent;
        public MapObject objectDownleft;
        public MapObject objectDownRight;
        public MapObject objectDown;
        public MapObject objectTopRight;
        public MapObject objectTop;
        public MapObject objectTopLeft;
        public MapObject objectRight;
        public MapObject objectLeft;

        /// <summary>
        /// Set to true by TeleportTo; nothing in this class sets it back to false.
        /// </summary>
        public bool HasTeleported { get; set; }

        #region sounds
        /// <summary>
        /// Filled by LoadContent according to typeNPC. Wizards get no special-skill sound and only
        /// the accept-trade sound, other types only the deny-trade sound, and only teachers get the
        /// super-special sound. The sounds that are not loaded stay null.
        /// </summary>
        private SoundEffect Speak_Hello;
        private SoundEffect Speak_HelloPlayer;
        private SoundEffect Speak_Goodbye;
        private SoundEffect Speak_SayName;
        private SoundEffect Speak_SpecialSkill;
        public SoundEffect Speak_Super_Special;
        private SoundEffect Speak_AcceptTrade;
        private SoundEffect Speak_DenieTrade;

        /// <summary>
        /// Each subclass supplies the text that the matching Dial_ property pairs with its sound.
        /// </summary>
        internal abstract string Text_Hello();
        internal abstract string Text_HelloPlayer();
        internal abstract string Text_Goodbye();
        internal abstract string Text_SayName();
        internal abstract string Text_SpecialSkill();
        internal abstract string Text_Trade();


        #endregion

        #region states
        /// <summary>
        /// Set every frame by Update from the player distance and the current state, and read by
        /// DrawName.
        /// </summary>
        public bool ShallDrawName { get; set; }
        public bool ShallDrawFrame { get; set; }
        public bool ShallDrawInFrontOfPlayer { get; set; }
        public int timeToChangeView { get; set; }
        public int xDirection { get; set; }
        public int yDirection { get; set; }
        /// <summary>
        /// Added to the seed offsets in GenerateNewMoment, so each character passes a different
        /// value to Global.GetSeed.
        /// </summary>
        public int CharIndex {get; set;}

        /// <summary>
        /// Moment um zu starten 
        /// </summary>
        /// <returns>Moment um zu starten </returns>
        public float MomentToContinue()
        {
            return _timeToContinue;
        }

        /// <summary>
        /// Moment um zu drehen
        /// </summary>
        /// <returns>Moment um zu drehen</returns>
        public float MomentToWaitAndTurn()
        {
            return _timeToWait;
        }

        /// <summary>
        /// Generiere Moment 0 = Warten, 1 = Richtung ändern
        /// </summary>
        /// <param name="elapsed">Gible die Zeit</param>
        /// <param name="idx">0 = Warten, 1 = Richtung ändern</param>
        /// <returns>Moment</returns>
        private float GenerateNewMoment(GameTime elapsed, int idx)
        {
            float _moment = 0;

            // Both branches return an absolute time: the current total game seconds plus a random
            // whole number of seconds. Example with index 0 at 42.5 s and a draw of 5: the moment
            // is 47.5.
            if (idx == 0)
            {
                // A new Random is built on every call from Global.GetSeed. The draw therefore
                // depends on the game time and the offset passed in, not on a generator kept
                // between calls.
                Random rand = new Random(Global.GetSeed(elapsed, 87 + this.CharIndex));
                _moment = (float)(elapsed.TotalGameTime.TotalSeconds + rand.Next(minTimeToCreateNewRandom, maxTimeToCreateNewRandom));
            }
            else if (idx == 1)
            {
               
                Random rand = new Random(Global.GetSeed(elapsed, 25 + this.CharIndex));
                // minTimeToWaitTillTurn - 3 and maxTimeToWaitTillTurn - 8 evaluate to 4 and 12, so
                // the added delay is 4 to 11 seconds.
                _moment = (float)(elapsed.TotalGameTime.TotalSeconds + rand.Next(minTimeToWaitTillTurn -3, maxTimeToWaitTillTurn -8));
            }
            else
                throw new Exception("Unknown moment index!");
           

            return _moment;
        }

        #endregion

        #region attributes
        /// <summary>
        /// Decides the asset folders, which sounds load, whether trades are accepted, and the
        /// nerd-only texture and reward.
        /// </summary>
        public KindOfNPC typeNPC { get; set; }

        public string Name { get; set; }
        #endregion

        #region Sentences / Dialogs
        /// <summary>
        /// Game time before which greetings are suppressed. SayHelloWithoutDialogue advances it by
        /// Global.TimeBetweenNPC_Hello, while OnInteract only reads it. The default TimeSpan of
        /// zero lets the first greeting through.
        /// </summary>
        public TimeSpan NextTimeToSayHello { get; set; }

        public Sentence Dial_SayHello
        {
            get
            {
                // Each Dial_ getter builds a new Sentence from the loaded sound and the subclass
                // text on every read.
                return new Sentence(Speak_Hello, Text_Hello());
            }
        }

        public Sentence Dial_SayHello_Player
        {
            get
            {
                return new Sentence(Speak_HelloPlayer, Text_HelloPlayer());
            }
        }

        public Sentence Dial_SayGoodBye
        {
            get
            {
                return new Sentence(Speak_Goodbye, Text_Goodbye());
            }
        }

        public Sentence Dial_SayName
        {
            get
            {
                return new Sentence(Speak_SayName, Text_SayName());
            }
        }

        public Sentence Dial_SpecialSkill
        {
            get
            {
                return new Sentence(Speak_SpecialSkill, Text_SpecialSkill());
            }
        }

        public Sentence Dial_Trade
        {
            get
            {
                // Only wizards accept trades. This branch matches LoadContent, which loads only
                // the trade sound that each type uses here.
                if (this.typeNPC == KindOfNPC.wizard)
                {
                    return new Sentence(Speak_AcceptTrade, Text_Trade());
                }
                else
                {

                    return new Sentence(Speak_DenieTrade, Text_Trade());
                }
            }
        }

        /// <summary>
        /// Returns an empty Sentence unless a subclass overrides it.
        /// </summary>
        public virtual Sentence Dial_Super_Special()
        {
            return new Sentence();
        }

        #endregion

        #region AttackTimer

        public TimeSpan AttackPreparationTime
        {
            get
            {
                // Three seconds pass between PrepareAttack and the strike in Update.
                return new TimeSpan(0, 0, 3);
            }
        }

        /// <summary>
        /// Zeitspane nach dem angegriffen wird
        /// </summary>
        public TimeSpan AttackStartMoment { get; private set; }

        private TimeSpan AttackDuration
        {
            get
            {
                // For 350 ms after AttackStartMoment, Update keeps the NPC in Attack before
                // returning it to Idle.
                return new TimeSpan(0, 0, 0, 0, 350);
            }
        }

        #endregion

        #region position
        public Level level { get; set; }
        /// <summary>
        /// Abstand zum Tile, auf dem der LEvel steht
        /// </summary>
        public Vector2 distanceNPCTile { get; set; }
        /// <summary>
        /// Velocity des NPC
        /// </summary>
        public Vector2 Velocity { get { return velocity; } set { velocity = value; } }
        /// <summary>
        /// Effect das der NPC haben kann
        /// </summary>
        public EffectIndexNPC effectIndex { get; set; }
        /// <summary>
        /// Aktives Behavior von NPC
        /// </summary>
        public CharacterBehavior currentBehavior { get; set; }
        /// <summary>
        /// Stimmung von NPC
        /// </summary>
        public CharacterMood currentMood { get; set; }
        /// <summary>
        /// Position ist oben rechts um die Sprite anzuzeigen
        /// </summary>
        public Vector2 RealPosition { get; set; }
        /// <summary>
        /// Position ist unten Mitte um die Kollision zu überprüfen
        /// </summary>
        public Vector2 ReferencePosition { get { return RealPosition + new Vector2(0.0f, -10.0f); } }

        public Rectangle BoundingRectangle {
            get
            {
                // The box starts from the top-left of the 64 px cell and is inset to 60 x 60.
                // Example: RealPosition (100, 200) gives top-left (68, 136) and the rectangle (70,
                // 138, 60, 60).
                Vector2 _position = BoundingRectanglePosition();
                int left = (int)_position.X;
                int top = (int)_position.Y;

                return new Rectangle(left + 2, top + 2, 60, 60);
            }
        }

        /// <summary>
        /// Position wo die Charaktere sich befinden sollen
        /// </summary>
        /// <returns></returns>
        private Vector2 BoundingRectanglePosition()
        {
            // Top-left corner of a 64 x 64 cell whose bottom centre is RealPosition.
            return RealPosition + new Vector2(-32, -64);
        }


        /// <summary>
        /// Position über dem Kopf
        /// </summary>
        public Vector2 PointAboveHead { get { return RealPosition + new Vector2(0.0f, -64f); } }
        /// <summary>
        /// Position zwischen den Füßen
        /// </summary>
        public Vector2 PointBetweenLegs { get { return RealPosition; } }
        /// <summary>
        /// Position auf der linken Hand
        /// </summary>
        public Vector2 PointLeftHand { get { return RealPosition + new Vector2(-32f, -32f); } }
        /// <summary>
        /// Position auf der rechten hand
        /// </summary>
        public Vector2 PointRightHand { get { return RealPosition + new Vector2(32f, 32f); } }
        /// <summary>
        /// Position der Textur
        /// </summary>
        public Vector2 TexturePosition { get { return RealPosition + new Vector2(-32, -128); } }

        /// <summary>
        /// Gibt dir das Tile das unter NPC liegt
        /// </summary>
        public MapObject FootTile
        {
            get
            {
                int x = this.TileIndex_X();
                int y = this.TileIndex_Y();
                // Indexes level.tiles directly, so ReferencePosition must lie inside the tile grid
                // when this is read.
                return level.tiles[x, y];
            }
        }

        /// <summary>
        /// Gibt dir das Tile das vor NPC liegt
        /// </summary>
        public MapObject HeadTile
        {
            get
            {
                int x = this.TileIndex_X();
                // The row above the foot tile. On the top row, y becomes -1, so this requires the
                // NPC to stand below row 0.
                int y = this.TileIndex_Y()-1;
                return level.tiles[x, y];
            }
        }
       
        public int TileIndex_X()
        {
            // Example: RealPosition (100, 200) gives
            // ReferencePosition (100, 190), so tile X is 1 and tile Y is floor(190 / 64) = 2.
            // Math.Floor keeps small negative coordinates in tile -1 instead of truncating them to
            // 0.
            return (int)Math.Floor(ReferencePosition.X / Global.tileSize);
        }

        public int TileIndex_Y()
        {
            return (int)Math.Floor(ReferencePosition.Y / Global.tileSize);
        }

        public int TopOffset()
        {
            // Vertical distance from the bounding-box top to the foot tile's RealPosition.Y,
            // truncated to int.
            float top = this.FootTile.RealPosition.Y;
            float boundingTop = this.BoundingRectanglePosition().Y;
            return (int)(top - boundingTop);
        }

        public int LeftOffset()
        {
            // The sign chooses the collision branch in HandleCollisions. Example: a foot tile X of
            // 64 and RealPosition.X of 100 give 64 - 68 = -4, which selects the negative branch.
            float left = this.FootTile.RealPosition.X;
            float boundingLeft = this.BoundingRectanglePosition().X;
            return (int)(left - boundingLeft);
        }
        #endregion


        #region initialize
        public void LoadContent()
        {
            // Assets are looked up under a folder named after typeNPC in lower case; for example,
            // nerd reads Sprites/NPC/nerd/standing. level must already be set, because its Content
            // manager is used.
            this.idleTexture = level.Content.Load<Texture2D>(SpriteSetPath + "standing");

            if (this.typeNPC == KindOfNPC.nerd)
                this.prepareAttackTexture = level.Content.Load<Texture2D>(SpriteSetPath + "raising_arms");

            walk_Animation = new Animation( level.Content.Load<Texture2D>(SpriteSetPath + "walk_left"), 0.1f,  true);
            walk_upAnimation = new Animation(level.Content.Load<Texture2D>(SpriteSetPath + "walk_up"), 0.1f, true);
            walk_downAnimation = new Animation(level.Content.Load<Texture2D>(SpriteSetPath + "walk_down"), 0.1f, true);
            // The attack effect reuses the player's teleport sheet at 0.05 s per frame, twice the
            // walking frame rate.
            attackAnimation = new Animation(level.Content.Load<Texture2D>("Sprites/Player/teleport"), 0.05f, true);
            

            
            // load sounds
            Speak_Hello = level.Content.Load<SoundEffect>(SoundSetPath + "hello");
            Speak_HelloPlayer = level.Content.Load<SoundEffect>(SoundSetPath + "helloPlayer");
            Speak_Goodbye = level.Content.Load<SoundEffect>(SoundSetPath + "goodbye");
            Speak_SayName = level.Content.Load<SoundEffect>(SoundSetPath + "sayName");
            
            if (typeNPC != KindOfNPC.wizard)
            {
                Speak_SpecialSkill = level.Content.Load<SoundEffect>(SoundSetPath + "special");
            }
            if (typeNPC == KindOfNPC.teacher)
            {
                Speak_Super_Special = level.Content.Load<SoundEffect>(SoundSetPath + "superSpecial");
            }

            if (typeNPC == KindOfNPC.wizard)
            {
                Speak_AcceptTrade = level.Content.Load<SoundEffect>(SoundSetPath + "accept_trade");
            }
            else
            {
                Speak_DenieTrade = level.Content.Load<SoundEffect>(SoundSetPath + "denie_trade");
            }
            
            // Set after loading, so every freshly loaded NPC faces down and shows no quest icon,
            // overriding the field defaults.
            this.viewDirection = FaceDirection.Down;
            effectIndex = EffectIndexNPC.None;
        }

        private string SpriteSetPath { get { return string.Format("Sprites/NPC/{0}/", typeNPC.ToString().ToLower()); } }
        private string SoundSetPath { get { return string.Format("Sounds/NPC/{0}/", typeNPC.ToString().ToLower()); } }


        public static NPC NewFromXml(System.Xml.XmlAttributeCollection atr, Level level)
        {
            // Needs position, name and type attributes. The parsed position builds a temporary
            // MapObject, and the bottom centre of its form rectangle becomes the spawn point, so
            // the NPC's feet stand at the bottom middle of that cell.
            Vector2 pos = Global.GetPositionFromXml(atr["position"].InnerText);


            int x = (int)pos.X;
            int y = (int)pos.Y;

            MapObject tmp = new MapObject(pos);

            Vector2 temp_pos = tmp.FormRectangle.GetBottomCenter();

            string name = atr["name"].InnerText;
            string type = atr["type"].InnerText;


            // Type names are matched case-insensitively, and orc maps to Orc_Knight. Any other
            // value throws with the type named in the message.
            switch (type.ToLower())
            {
                case "wizard":
                    return new Wizard(level, temp_pos, name, level.charactersInThisLevel.Count);

                case "girl":
                    return new Girl(level, temp_pos, name, level.charactersInThisLevel.Count);

                case "boy":
                    return new Boy(level, temp_pos, name, level.charactersInThisLevel.Count);

                case "orc":
                    return new Orc_Knight(level, temp_pos, name, level.charactersInThisLevel.Count);

                case "teacher":
                    return new Teacher(level, temp_pos, name, level.charactersInThisLevel.Count);
                case "plum":
                    return new Plum(level, temp_pos, name, level.charactersInThisLevel.Count);

                case "nerd":
                    return new Nerd(level, temp_pos, name, level.charactersInThisLevel.Count);

                default:
                    throw new Exception(string.Format("Unbekannter Charakter in XML-Datei!: {0}", type));
            }
        }
        #endregion

        #region update
        public void ApplyPhysics(GameTime gameTime)
        {
            // Get elapsed time since last update
            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;

            // Saved so that an axis blocked by HandleCollisions can be detected afterwards and its
            // velocity zeroed.
            Vector2 previousPosition = RealPosition;

            // Base velocity is a combination of horizontal and vertical movement control
            velocity.X += movement_X * Global.MoveAcceleration_NPC * elapsed;
            // Example at 60 fps with movement 1: velocity gains 7500 / 60 = 125, drag multiplies
            // it by 0.48 to 60, and the position moves 1 px. Repeated frames settle near 60 / 0.52
            // ≈ 115 px/s.
            velocity.Y += movement_Y * Global.MoveAcceleration_NPC * elapsed;

            // Apply pseudo-drag horizontally
            velocity.X *= Global.GroundDragFactor;
            // With movement at zero, this drag alone reduces velocity to 48 % on each call, so
            // sliding fades within a few frames.
            velocity.Y *= Global.GroundDragFactor;



            // Each axis is capped at ±1750 px/s.
            velocity.X = MathHelper.Clamp(velocity.X, -Global.MaxMoveSpeed, Global.MaxMoveSpeed);
            velocity.Y = MathHelper.Clamp(velocity.Y, -Global.MaxMoveSpeed, Global.MaxMoveSpeed);


            // Velocity calculations.
            RealPosition += velocity * elapsed;
            // Convert position back into a vector and round it to the next elemnt.
            RealPosition = new Vector2((float)Math.Round(RealPosition.X), (float)Math.Round(RealPosition.Y));


           

            // Runs on the already moved and rounded position and pushes it back out of tile
            // colliders. A step below half a pixel rounds back to the previous coordinate, and the
            // checks below then zero that velocity axis; for example, 20 px/s at 60 fps is only
            // 0.33 px per frame.
            HandleCollisions();

            // If the collision stopped us from moving, reset the velocity to zero.
            if (RealPosition.X == previousPosition.X)
                velocity.X = 0;

            // If the collision stopped us from moving, reset the velocity to zero.
            if (RealPosition.Y == previousPosition.Y)
                velocity.Y = 0;

        }

        private void HandleCollisions()
        {
            // Neighbour lookups use ReferencePosition after ApplyPhysics has moved it. Below, only
            // colliders with a width above zero are tested, so zero-width colliders are treated as
            // open ground.
            objectCurrent = level.GetKindOfObjectAt(this.TileIndex_X(), this.TileIndex_Y());

            objectTopRight = level.GetKindOfObjectAt(this.TileIndex_X() + 1, this.TileIndex_Y() - 1);
            objectTop = level.GetKindOfObjectAt(this.TileIndex_X(), this.TileIndex_Y() - 1);
            objectRight = level.GetKindOfObjectAt(this.TileIndex_X() + 1, this.TileIndex_Y());
            objectTopLeft = level.GetKindOfObjectAt(this.TileIndex_X() - 1, this.TileIndex_Y() - 1);
            objectLeft = level.GetKindOfObjectAt(this.TileIndex_X() - 1, this.TileIndex_Y());

            // The facing direction chooses which neighbour cells are tested and along which axis
            // RealPosition is pushed: Down and Up push vertically, Left and Right horizontally.
            switch (this.viewDirection)
            {
                case FaceDirection.Down:

                    #region Variables

                    objectDown = level.GetKindOfObjectAt(this.TileIndex_X(), this.TileIndex_Y() + 1);
                    objectCurrent = level.GetKindOfObjectAt(this.TileIndex_X(), this.TileIndex_Y());

                    objectDownleft = level.GetKindOfObjectAt(this.TileIndex_X() - 1, this.TileIndex_Y() + 1);
                    objectDownRight = level.GetKindOfObjectAt(this.TileIndex_X() + 1, this.TileIndex_Y() + 1);
                    #endregion
                   

                    Vector2 PointB = new Vector2();

                    // The three branches cover every sign of LeftOffset. Positive tests the
                    // current, down, down-right and down-left cells; negative tests current, down
                    // and down-right; zero tests only current and down.
                    if (this.LeftOffset() >0)
                    {
                        if (objectCurrent.Collider.Width>0)
                        {
                            if (objectCurrent.Collider.Location.X < this.PointRightHand.X)
                            {
                                #region Variables
                                Vector2 PointA = new Vector2(this.PointRightHand.X, this.PointBetweenLegs.Y);
                                Vector2 PointAp = new Vector2(PointA.X, objectCurrent.Collider.Y);
                                PointB = PointAp - PointA;
                                #endregion

                                // Only colliders whose top edge lies above the feet point are
                                // resolved.
                                if (objectCurrent.Collider.Y < this.PointBetweenLegs.Y)
                                {
                                    #region Check For Collision
                                        Vector2 depth = BoundingRectangle.GetIntersectionDepth(objectCurrent.Collider);
                                        float intersectionDepth = Math.Abs(depth.Y);
                                // Down pushes always subtract the absolute Y depth, so the NPC
                                // moves up whatever sign the depth has. Example: a 6 px overlap
                                // moves RealPosition.Y from 200 to 194.
                                RealPosition = new Vector2(RealPosition.X, RealPosition.Y - intersectionDepth);
                                    #endregion
                                }
                            }
                        }


                        if (objectDown.Collider.Width > 0)
                        {
                        if (objectDown.Collider.Location.X < this.PointRightHand.X)
                        {
                            #region Variables
                            Vector2 PointA = new Vector2(this.PointRightHand.X, this.PointBetweenLegs.Y);
                            Vector2 PointAp = new Vector2(PointA.X, objectDown.Collider.Y);
                            PointB = PointAp - PointA;
                            #endregion

                       
                        

                        if (objectDown.Collider.Y < this.PointBetweenLegs.Y)
                        {
                             #region Check For Collision
                                Vector2 depth = BoundingRectangle.GetIntersectionDepth(objectDown.Collider);
                            float intersectionDepth = Math.Abs(depth.Y);
                            RealPosition = new Vector2(RealPosition.X, RealPosition.Y - intersectionDepth);
                        #endregion
                        }
                        }
                        }

                        if (objectDownRight.Collider.Width > 0)
                        {
                            if (objectDownRight.Collider.Location.X > this.PointRightHand.X )
                            {
                                #region Check For Collision
                                if (objectDownRight.Collider.Y < this.PointBetweenLegs.Y)
                                {

                                    Vector2 depth = BoundingRectangle.GetIntersectionDepth(objectDownRight.Collider);
                                    float intersectionDepth = Math.Abs(depth.Y);
                                    RealPosition = new Vector2(RealPosition.X, RealPosition.Y - intersectionDepth);

                                }
                                #endregion
                            }
                        }

                        if (objectDownleft.Collider.Width > 0)
                        {
                        // For the down-left cell, the collider's right edge is compared with the
                        // left-hand X.
                        if (objectDownleft.Collider.Width + objectDownleft.Collider.Location.X > this.PointLeftHand.X)
                        {
                            #region Variables
                            Vector2 PointC = new Vector2(this.PointLeftHand.X, this.PointBetweenLegs.Y);
                            Vector2 PointD = new Vector2(this.PointLeftHand.X, objectDownleft.Collider.Y);
                            #endregion

                             #region Check For Collision
                            if (objectDownleft.Collider.Y < this.PointBetweenLegs.Y)
                            {

                                Vector2 depth = BoundingRectangle.GetIntersectionDepth(objectDownleft.Collider);
                                float intersectionDepth = Math.Abs(depth.Y);
                                RealPosition = new Vector2(RealPosition.X, RealPosition.Y - intersectionDepth);

                            }
                            #endregion
                        }
                        }



                        
                    }
                    else if (this.LeftOffset() < 0)
                    {
                        if (objectCurrent.Collider.Width > 0)
                        {
                        if (objectCurrent.Collider.Location.X + objectCurrent.Collider.Width > this.PointLeftHand.X)
                        {
                            #region Variables
                            Vector2 PointA = new Vector2(this.PointLeftHand.X, this.PointBetweenLegs.Y);
                            Vector2 PointAp = new Vector2(PointA.X, objectCurrent.Collider.Y);
                            PointB = PointAp - PointA;
                            #endregion

                            #region Check For Collision
                            if (objectCurrent.Collider.Y < this.PointBetweenLegs.Y)
                            {
                                Vector2 depth = BoundingRectangle.GetIntersectionDepth(objectCurrent.Collider);
                                float intersectionDepth = Math.Abs(depth.Y);
                                RealPosition = new Vector2(RealPosition.X, RealPosition.Y - intersectionDepth);

                            }
                            #endregion
                        }
                        }

                        if (objectDown.Collider.Width > 0)
                        {

                        if (objectDown.Collider.Location.X < this.PointRightHand.X)
                        {
                            #region Variables
                            Vector2 PointA = new Vector2(this.PointRightHand.X, this.PointBetweenLegs.Y);
                            Vector2 PointAp = new Vector2(PointA.X, objectDown.Collider.Y);
                            PointB = PointAp - PointA;
                            #endregion

                            #region Check For Collision
                            if (objectDown.Collider.Y < this.PointBetweenLegs.Y)
                            {
                                Vector2 depth = BoundingRectangle.GetIntersectionDepth(objectDown.Collider);
                                float intersectionDepth = Math.Abs(depth.Y);
                                RealPosition = new Vector2(RealPosition.X, RealPosition.Y - intersectionDepth);

                            }
                            #endregion
                        }
                        }

                        if (objectDownRight.Collider.Width > 0)
                        {

                        if (objectDownRight.Collider.Location.X < this.PointRightHand.X)
                        {
                            #region Variables
                            Vector2 PointA = new Vector2(this.PointRightHand.X, this.PointBetweenLegs.Y);
                            Vector2 PointAp = new Vector2(this.PointRightHand.X, objectDownRight.Collider.Y);
                            Vector2 PointB1 = PointAp - PointA;
                            #endregion

                            #region Check For Collision
                            if (objectDownRight.Collider.Y < this.PointBetweenLegs.Y)
                            {

                                Vector2 depth = BoundingRectangle.GetIntersectionDepth(objectDownRight.Collider);
                                float intersectionDepth = Math.Abs(depth.Y);
                                RealPosition = new Vector2(RealPosition.X, RealPosition.Y - intersectionDepth);

                            }
                            #endregion
                        }
                        }
                    }
                    else if (this.LeftOffset() == 0)
                    {
                        if (objectCurrent.Collider.Width > 0)
                        {

                        if (objectCurrent.Collider.Location.X < this.PointRightHand.X)
                        {
                            #region Variables
                            Vector2 PointAp = new Vector2(this.PointBetweenLegs.X, objectCurrent.Collider.Y);
                            Vector2 PointB1 = PointAp - this.PointBetweenLegs;
                            #endregion

                            #region Check For Collision
                            if (objectCurrent.Collider.Y < this.PointBetweenLegs.Y)
                            {

                                Vector2 depth = BoundingRectangle.GetIntersectionDepth(objectCurrent.Collider);
                                float intersectionDepth = Math.Abs(depth.Y);
                                RealPosition = new Vector2(RealPosition.X, RealPosition.Y - intersectionDepth);

                            }
                            #endregion
                        }
                        }

                        if (objectDown.Collider.Width > 0)
                        {
                        if (objectDown.Collider.Location.X < this.PointRightHand.X)
                        {
                            #region Variables
                            Vector2 PointA = new Vector2(this.PointRightHand.X, this.PointBetweenLegs.Y);
                            Vector2 PointAp = new Vector2(PointA.X, objectDown.Collider.Y);
                            PointB = PointAp - PointA;
                            #endregion

                            #region Check For Collision
                            if (objectDown.Collider.Y < this.PointBetweenLegs.Y)
                            {
                                Vector2 depth = BoundingRectangle.GetIntersectionDepth(objectDown.Collider);
                                float intersectionDepth = Math.Abs(depth.Y);
                                RealPosition = new Vector2(RealPosition.X, RealPosition.Y - intersectionDepth);

                            }
                            #endregion
                        }
                        }
                    }
                    break;
                case FaceDirection.Up:
                    objectTop = level.GetKindOfObjectAt(this.TileIndex_X(), this.TileIndex_Y() - 1);
                    if (this.LeftOffset() > 0)
                    {
                        // This local variable shadows the objectTopLeft field and looks up the
                        // same cell, so the field cached above is left as it was.
                        MapObject objectTopleft = level.GetKindOfObjectAt(this.TileIndex_X() - 1, this.TileIndex_Y() - 1);
                        Vector2 PointA1 = new Vector2();

                        if (objectTop.Collider.Width >0)
                        {
                        if (objectTop.Collider.Location.X < this.PointRightHand.X)
                        {
                            #region Variables
                            Vector2 PointA = new Vector2(this.PointRightHand.X, this.PointAboveHead.Y);
                            Vector2 PointAp = new Vector2(PointA.X, objectTop.Collider.Y + objectTop.Collider.Height);
                            Vector2 PointB1 = PointAp - PointA;
                            #endregion

                            #region Check For Collision
                            // Up checks compare the collider's bottom edge (Y + Height) with the
                            // point above the head.
                            if (objectTop.Collider.Y + objectTop.Collider.Height > this.PointAboveHead.Y)
                            {
                                Vector2 depth = BoundingRectangle.GetIntersectionDepth(objectTop.Collider);
                                float intersectionDepth = Math.Abs(depth.Y);
                                // Up pushes add the signed Y depth rather than its absolute value,
                                // so the direction follows the sign that GetIntersectionDepth
                                // returns.
                                RealPosition = new Vector2(RealPosition.X, RealPosition.Y + depth.Y);

                            }
                            #endregion
                        }
                        }

                        if (objectTopleft.Collider.Width > 0)
                        {

                        if (objectTopleft.Collider.Width + objectTopleft.Collider.Location.X > this.PointLeftHand.X)
                        {
                            #region Variables
                            Vector2 PointC = new Vector2(this.PointLeftHand.X, this.PointAboveHead.Y);
                            Vector2 PointD = new Vector2(this.PointLeftHand.X, objectTopleft.Collider.Y + objectTopleft.Collider.Height);
                            PointA1 = PointD - PointC;
                            #endregion

                            #region Check For Collision
                            if (objectTopleft.Collider.Y + objectTopleft.Collider.Height > this.PointAboveHead.Y)
                            {
                                Vector2 depth = BoundingRectangle.GetIntersectionDepth(objectTopleft.Collider);
                                float intersectionDepth = Math.Abs(depth.Y);
                                RealPosition = new Vector2(RealPosition.X, RealPosition.Y + depth.Y);

                            }
                            #endregion
                        }
                        }



                        
                    

                    }
                    else if (this.LeftOffset() < 0)
                    {
                        // This local variable shadows the objectTopRight field and recomputes the
                        // same cell.
                        MapObject objectTopRight = level.GetKindOfObjectAt(this.TileIndex_X() + 1, this.TileIndex_Y() - 1);

                        if (objectTop.Collider.Width >0)
                        {
                        if (objectTop.Collider.Location.X+objectTop.Collider.Width > this.PointLeftHand.X)
                        {
                            #region Variables
                            Vector2 PointA = new Vector2(this.PointLeftHand.X, this.PointAboveHead.Y);
                            Vector2 PointAp = new Vector2(PointA.X, objectTop.Collider.Y + objectTop.Collider.Height);
                            Vector2 PointB1 = PointAp - PointA;
                            #endregion


                            #region Check For Collision
                            if (objectTop.Collider.Y + objectTop.Collider.Height > this.PointAboveHead.Y)
                            {
                                Vector2 depth = BoundingRectangle.GetIntersectionDepth(objectTop.Collider);
                                float intersectionDepth = Math.Abs(depth.Y);
                                RealPosition = new Vector2(RealPosition.X, RealPosition.Y + depth.Y);

                            }
                            #endregion
                        }
                        }

                        if (objectTopRight.Collider.Width > 0)
                        {

                        if (objectTopRight.Collider.Location.X < this.PointRightHand.X)
                        {
                            #region Variables
                            Vector2 PointA = new Vector2(this.PointRightHand.X, this.PointAboveHead.Y);
                            Vector2 PointAp = new Vector2(this.PointRightHand.X, objectTopRight.Collider.Y + objectTopRight.Collider.Height);
                            Vector2 PointB1 = PointAp - PointA;

                            #endregion

                            #region Check For Collision
                            if (objectTopRight.Collider.Y + objectTopRight.Collider.Height > this.PointAboveHead.Y)
                            {
                                Vector2 depth = BoundingRectangle.GetIntersectionDepth(objectTopRight.Collider);
                                float intersectionDepth = Math.Abs(depth.Y);
                                RealPosition = new Vector2(RealPosition.X, RealPosition.Y + depth.Y);

                            }
                            #endregion
                        }
                        }
                    }
                    else if (this.LeftOffset() == 0)
                    {
                        if (objectTop.Collider.Width > 0)
                        {
                        if (objectTop.Collider.Location.X < this.PointRightHand.X)
                        {
                            #region Variables
                            Vector2 PointAp = new Vector2(this.PointAboveHead.X, objectTop.Collider.Y + objectTop.Collider.Height);
                            Vector2 PointB1 = PointAp - this.PointAboveHead;
                            #endregion

                            #region Check For Collision
                            if (objectTop.Collider.Y + objectTop.Collider.Height > this.PointAboveHead.Y)
                            {
                                Vector2 depth = BoundingRectangle.GetIntersectionDepth(objectTop.Collider);
                                float intersectionDepth = Math.Abs(depth.Y);
                                RealPosition = new Vector2(RealPosition.X, RealPosition.Y + depth.Y);

                            }
                        #endregion
                        }
                        }
                    }
                    break;
                case FaceDirection.Left:
                    if (objectTop.Collider.Width >0)
                    {
                    // Left pushes add the signed X depth for the top, current and left cells. The
                    // top-left cell instead adds the absolute value, which always moves the NPC
                    // right.
                    if (objectTop.Collider.X + objectTop.Collider.Width > this.PointLeftHand.X && objectTop.Collider.Y < this.PointBetweenLegs.Y)
                    {
                        Vector2 depth = BoundingRectangle.GetIntersectionDepth(objectTop.Collider);
                        float intersectionDepth = Math.Abs(depth.X);
                        RealPosition = new Vector2(RealPosition.X + depth.X, RealPosition.Y);
                    }
                    }

                    if (objectCurrent.Collider.Width > 0)
                    {

                    if (objectCurrent.Collider.X + objectCurrent.Collider.Width > this.PointLeftHand.X && objectCurrent.Collider.Y < this.PointBetweenLegs.Y)
                    {
                        Vector2 depth = BoundingRectangle.GetIntersectionDepth(objectCurrent.Collider);
                        float intersectionDepth = Math.Abs(depth.X);
                        RealPosition = new Vector2(RealPosition.X + depth.X, RealPosition.Y);
                    }
                    }

                    if (objectLeft.Collider.Width > 0)
                    {

                    if (objectLeft.Collider.X + objectLeft.Collider.Width > this.PointLeftHand.X && objectLeft.Collider.Y < this.PointBetweenLegs.Y)
                    {
                        Vector2 depth = BoundingRectangle.GetIntersectionDepth(objectLeft.Collider);
                        float intersectionDepth = Math.Abs(depth.X);
                        RealPosition = new Vector2(RealPosition.X + depth.X, RealPosition.Y);
                    }
                    }

                    if (objectTopLeft.Collider.Width > 0)
                    {

                    if (objectTopLeft.Collider.X + objectTopLeft.Collider.Width > this.PointLeftHand.X && objectTopLeft.Collider.Y + objectTopLeft.Collider.Height > this.PointAboveHead.Y)
                    {
                        Vector2 depth = BoundingRectangle.GetIntersectionDepth(objectTopLeft.Collider);
                        float intersectionDepth = Math.Abs(depth.X);
                        RealPosition = new Vector2(RealPosition.X + intersectionDepth, RealPosition.Y);
                    }
                    }




                    break;
                case FaceDirection.Right:
                    if (objectTop.Collider.Width > 0)
                    {
                    // Right pushes subtract the absolute X depth, so they always move the NPC
                    // left. Each collider's left edge is compared with the right-hand X.
                    if (objectTop.Collider.X < this.PointRightHand.X && objectTop.Collider.Y < this.PointBetweenLegs.Y)
                    {
                        Vector2 depth = BoundingRectangle.GetIntersectionDepth(objectTop.Collider);
                        float intersectionDepth = Math.Abs(depth.X);
                        RealPosition = new Vector2(RealPosition.X - intersectionDepth, RealPosition.Y);
                    }
                    }

                    if (objectCurrent.Collider.Width > 0)
                    {

                    if (objectCurrent.Collider.X < this.PointRightHand.X && objectCurrent.Collider.Y < this.PointBetweenLegs.Y)
                    {
                        Vector2 depth = BoundingRectangle.GetIntersectionDepth(objectCurrent.Collider);
                        float intersectionDepth = Math.Abs(depth.X);
                        RealPosition = new Vector2(RealPosition.X - intersectionDepth, RealPosition.Y);
                    }
                    }

                    if (objectRight.Collider.Width > 0)
                    {

                    if (objectRight.Collider.X < this.PointRightHand.X && objectRight.Collider.Y < this.PointBetweenLegs.Y)
                    {
                        Vector2 depth = BoundingRectangle.GetIntersectionDepth(objectRight.Collider);
                        float intersectionDepth = Math.Abs(depth.X);
                        RealPosition = new Vector2(RealPosition.X - intersectionDepth, RealPosition.Y);
                    }
                    }

                    if (objectTopRight.Collider.Width > 0)
                    {

                    // The top-right cell is tested against the point above the head instead of the
                    // feet.
                    if (objectTopRight.Collider.X < this.PointRightHand.X && objectTopRight.Collider.Y + objectTopRight.Collider.Height > this.PointAboveHead.Y)
                    {
                        Vector2 depth = BoundingRectangle.GetIntersectionDepth(objectTopRight.Collider);
                        float intersectionDepth = Math.Abs(depth.X);
                        RealPosition = new Vector2(RealPosition.X - intersectionDepth, RealPosition.Y);
                    }
                    }
                    break;
            }

        }

        public void TeleportTo(Vector2 target, GameTime gameTime)
        {
            // Zeroing velocity stops the next ApplyPhysics from carrying the old momentum past the
            // target. The facing is reset to Down, as after LoadContent.
            this.ShallInteract = false;
            this.HasTeleported = true;
            this.RealPosition = target;
            this.velocity = new Vector2(0,0);

            this.viewDirection = FaceDirection.Down;
        }

        /// <summary>
        /// ändert das Verhalten von NPC
        /// </summary>
        /// <param name="_new">Neues Verhalten</param>
        public void ChangeBehavior(CharacterBehavior _new)
        {
            this.currentBehavior = _new;
        }

        /// <summary>
        /// Setze Fireball
        /// </summary>
        /// <returns>Wohin die Fireball gehen soll</returns>
        private Vector2 GetDistanceForFireball()
        {
            // Returns a 15 px step along the facing direction; any other enum value gives zero.
            switch (viewDirection)
            {
                case FaceDirection.Left:
                    return new Vector2(-15, 0);

                case FaceDirection.Right:
                    return new Vector2(15, 0);

                case FaceDirection.Up:
                    return new Vector2(0, -15);

                case FaceDirection.Down:
                    return new Vector2(0, 15);

                default:
                    return new Vector2(0, 0);
            }
        }

        public void Update(GameTime gameTime)
        {
            // Distances are measured between RealPositions, that is, from feet to feet.
            Vector2 _toPlayer = level.Player.RealPosition - this.RealPosition;
            float moment = (float)gameTime.TotalGameTime.TotalSeconds;

            float xdist = level.Player.RealPosition.X - this.RealPosition.X;
            float ydist = level.Player.RealPosition.Y - this.RealPosition.Y;

            // maybe for later use
            this.ShallDrawInFrontOfPlayer = level.Player.RealPosition.Y < this.RealPosition.Y - 10;

            // Only the Idle state calls ApplyPhysics; every other state leaves RealPosition as it
            // is. Names show within 70 px, and a nearby player under 50 px stops an Idle NPC.
            switch (currentBehavior)
            {
                case CharacterBehavior.PrepareAttack:
                    // 1. Display information, that the NPC is aggressive
                    this.ShallDrawName = _toPlayer.Length() < 70;
                    // 2. Wait until enemy is ready to attack
                    // Attack till Attack-Timer is finished
                    if (gameTime.TotalGameTime >= this.AttackStartMoment)
                    {
                        // AttackPlayer already switches to Attack, so this call sets the same
                        // state again.
                        AttackPlayer(gameTime);
                        this.ChangeBehavior(CharacterBehavior.Attack);
                    }
                    break;

                case CharacterBehavior.Attack:
                    // Wait till Attack-Timer is finished
                    if (gameTime.TotalGameTime >= this.AttackStartMoment + this.AttackDuration)
                    {
                        // Example: PrepareAttack at 10.0 s sets the start to 13.0 s. The strike
                        // lands on the first frame at or after 13.0 s, and Idle returns at 13.35
                        // s.
                        this.ChangeBehavior(CharacterBehavior.Idle);
                    }
                    break;

                case CharacterBehavior.Idle:

                    this.ShallDrawName = _toPlayer.Length() < 70;
                    //Idle
                    ApplyPhysics(gameTime);


                    // A nearby player who is not already talking stops the NPC; otherwise the turn
                    // moment decides. Entering Waiting here sets only the continue moment, and the
                    // wait moment is set only on the way back to Idle, so the two timers
                    // alternate.
                    if (_toPlayer.Length() < 50 && level.Player.currentBehavior != PlayerBehavior.Talking)
                    {
                        this.ChangeBehavior(CharacterBehavior.Waiting);
                    }
                    else if (MomentToWaitAndTurn() <= moment)
                    {
                        // Example at 30 s with a draw of 6: the NPC waits until 36 s before Idle
                        // resumes.
                        _timeToContinue = GenerateNewMoment(gameTime, 1);
                        this.ChangeBehavior(CharacterBehavior.Waiting);
                    }




                    break;

                case CharacterBehavior.Waiting:
                    movement_X = 0;
                    movement_Y = 0;
                    this.ShallDrawName = _toPlayer.Length() < 70;

                    // While the player stays within 50 px and is not talking, the NPC remains in
                    // Waiting and the continue moment is not checked.
                    if (_toPlayer.Length() < 50 && level.Player.currentBehavior != PlayerBehavior.Talking)
                    {
                        this.ChangeBehavior(CharacterBehavior.Waiting);

                    }
                    else if (MomentToContinue() <= moment)
                    {
                        // Example at 36 s with a draw of 4: Idle lasts until 40 s, when the NPC
                        // stops to wait again.
                        _timeToWait = GenerateNewMoment(gameTime, 0);
                        this.ChangeBehavior(CharacterBehavior.Idle);
                    }


                    break;

                // Neither Talking nor Interacting calls ApplyPhysics, so the NPC stands still.
                // Talking hides the name, and Interacting always shows it whatever the distance.
                case CharacterBehavior.Talking:
                    //Talking
                    this.ShallDrawName = false;

                    break;

                case CharacterBehavior.Interacting:
                    //Greet
                    this.ShallDrawName = true;

                    break;
            }


            // Input is used up each frame, so movement must be set again before the next
            // ApplyPhysics to keep pushing.
            movement_X = 0;
            movement_Y = 0;
        }
        #endregion

        public void ChangeEffectIcon(EffectIndexNPC idx)
        {
            // Only stores the index; Draw turns it into an icon texture on every frame.
            this.effectIndex = idx;
        }

        public void CollectItem()
        {
            
        }

        public void GiveItem(Item i)
        {
            // The incoming count is added to every inventory entry of the same type. Only when
            // none matches is the passed Item object itself added, so the caller's instance
            // becomes the stored entry. Example: holding 2 of a type and receiving 3 leaves one
            // entry with 5.
            bool vorhanden = false;
            foreach (Item item in Inventory)
            {
                if (item.type == i.type)
                {
                    item.Count += i.Count;
                    vorhanden = true;
                }
            }
            if (vorhanden == false)
            {
                Inventory.Add(i);
            }
        }

        #region Character actions
        /// <summary>
        /// Spieler ist nahe an NPC dran
        /// </summary>
        public void OnMeet(GameTime gameTime)
        {
            // Aggressive NPCs start the attack countdown instead of greeting.
            if (this.currentMood == CharacterMood.Aggressive)
                PrepareAttack(gameTime);
            else
            {
                // say simple hallo
                SayHelloWithoutDialogue(gameTime);
                
                this.ChangeBehavior(CharacterBehavior.Interacting);
            }
        }

        /// <summary>
        /// die Interagierung mit pressing
        /// </summary>

        public void OnInteract(GameTime gameTime)
        {
            // The hello-to-player line respects the greeting cooldown but does not advance it;
            // only SayHelloWithoutDialogue moves NextTimeToSayHello forward.
            this.ChangeBehavior(CharacterBehavior.Talking);
            if (gameTime.TotalGameTime > NextTimeToSayHello)
            {
                DialogueMaster.AddSentenceToQue(Dial_SayHello_Player);
            }
            else { };



            switch (typeNPC)
            {
                case KindOfNPC.nerd:

                    // Nerds give the player one TechJunk on every interaction, with no limit in
                    // this method.
                    level.Player.AddToInventory(new TechJunk(level, 1));

                    break;
            }
        }

        /// <summary>
        /// on Stop Interact
        /// </summary>
        public void OnStopInteract()
        {
            // Goes back to Interacting, not Idle, so the NPC stays still and keeps its name shown
            // until OnLeave.
            this.ChangeBehavior(CharacterBehavior.Interacting);
        }



        /// <summary>
        /// leave player
        /// </summary>
        public void OnLeave()
        {
            this.ChangeBehavior(CharacterBehavior.Idle);
        }



        public void SayHelloWithoutDialogue(GameTime gameTime)
        {
            // An open quest in the Running or ReadyToFinish state replaces the normal greeting
            // with the quest's running greeting. Any other quest state, or no quest, uses
            // Dial_SayHello.
            if (gameTime.TotalGameTime > NextTimeToSayHello)
            {

                Quest q = QuestMaster.NpcHasOpenQuests(this);
                if (q != null)
                {
                    if (q.State == QuestState.Running || q.State == QuestState.ReadyToFinish)
                        DialogueMaster.AddSentenceToQue(QuestMaster.NpcHasOpenQuests(this).Dial_helloRunning());
                    else
                        DialogueMaster.AddSentenceToQue(Dial_SayHello);
                }
                else
                    DialogueMaster.AddSentenceToQue(Dial_SayHello);

                // The cooldown restarts only when a line was queued. Example: a greeting at 20 s
                // with a 10 s gap blocks further greetings until after 30 s.
                NextTimeToSayHello = gameTime.TotalGameTime + Global.TimeBetweenNPC_Hello;
            }
            
        }

        /// <summary>
        /// bereite den Angriff vor
        /// </summary>
        public void PrepareAttack(GameTime gameTime)
        {
            this.ChangeBehavior(CharacterBehavior.PrepareAttack);
            // The start is an absolute game time, which Update checks while in PrepareAttack.
            this.AttackStartMoment = gameTime.TotalGameTime + this.AttackPreparationTime;

        }

        /// <summary>
        /// starte den Angriff
        /// </summary>
        public void AttackPlayer(GameTime gameTime)
        {
            this.ChangeBehavior(CharacterBehavior.Attack);
            // Deals a fixed 20 points of damage per strike; Update calls this only on the change
            // from PrepareAttack to Attack.
            level.Player.AddHealth(-20);
        }
        #endregion


        #region drawing
        /// <summary>
        /// zeichne den character
        /// </summary>
        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            SpriteEffects effects = SpriteEffects.None;
            // The idle texture is the default. PrepareAttack and Attack swap in
            // prepareAttackTexture, which is null for every type except nerd.
            Texture2D _texture = idleTexture;

            switch (currentBehavior)
            {
                case CharacterBehavior.Walking:

                    effects = SpriteEffects.None;
                    switch (viewDirection)
                    {
                        case FaceDirection.Right:
                            // The walk sheet faces left, so Right reuses it mirrored.
                            effects = SpriteEffects.FlipHorizontally;
                            sprite.PlayAnimation(walk_Animation);
                            break;
                        case FaceDirection.Left:
                            sprite.PlayAnimation(walk_Animation);
                            break;
                        case FaceDirection.Up:
                            sprite.PlayAnimation(walk_upAnimation);
                            break;
                        case FaceDirection.Down:
                            sprite.PlayAnimation(walk_downAnimation);
                            break;
                    }
                    break;
                case CharacterBehavior.PrepareAttack:
                    _texture = this.prepareAttackTexture;
                    break;

                case CharacterBehavior.Attack:
                    _texture = this.prepareAttackTexture;
                    // set orientation
                    effects = SpriteEffects.None;
                    
                    // animation
                    sprite.PlayAnimation(attackAnimation);
                    break;

                case CharacterBehavior.Idle:
                    break;

                case CharacterBehavior.Waiting:
                    break;

            }

            // Recomputed every frame from effectIndex. With debug on, DrawDebugInformation runs
            // afterwards and overwrites effectTexture, so debug icons replace quest icons.
            switch (effectIndex)
            {
                case EffectIndexNPC.NewQuest:
                    this.effectTexture = Global.effect_newQuest;
                    break;

                case EffectIndexNPC.FinishQuest:
                    this.effectTexture = Global.effect_doneQuest;
                    break;

                case EffectIndexNPC.RunningQuest:
                    this.effectTexture = Global.effect_pendQuest;
                    break;

                case EffectIndexNPC.None:
                    this.effectTexture = null;
                    break;

            }

            #region draw debug

            if (Global.ShowDebugInformation)
            {
                DrawDebugInformation(spriteBatch);
            }
            #endregion

            // draw effect 
            if (effectTexture != null)
            {
                // The icon is drawn at the top-left of the 64 px cell. When velocity is exactly
                // zero, the static texture follows at TexturePosition, 128 px above the feet, and
                // in Attack the animation is layered 48 px above the feet.
                spriteBatch.Draw(effectTexture, this.BoundingRectanglePosition(), Color.White);
            }

            // kein animation
            if (this.velocity == Vector2.Zero)
            {

                // draw texture only if it´s loaded
                if(_texture!= null)
                spriteBatch.Draw(_texture, this.TexturePosition, Color.White);

                // draw attack animation
                if (this.currentBehavior == CharacterBehavior.Attack)
                    sprite.Draw(gameTime, spriteBatch, this.RealPosition + new Vector2(0.0f, -48.0f), effects);
            }
            else // animation
            {
                // Any non-zero velocity, even leftover drift from drag, selects this branch.
                // Nothing is drawn for the body until an animation has been started on sprite.
                if (this.sprite.Animation != null)
                {
                    sprite.Draw(gameTime, spriteBatch, this.RealPosition, effects);
                }
            }

                // The frame can be requested apart from debug mode, which also draws it through
                // DrawDebugInformation.
                if (this.ShallDrawFrame)
                {
                    DrawFrame(spriteBatch);
                }
            }

        public void DrawFrame(SpriteBatch batch)
        {
            // Uses the player's frame texture tinted red at layer depth 0.4; the depth matters
            // only when the batch sorts by depth.
            batch.Draw(level.Player.recText_player, this.BoundingRectanglePosition(), null, Color.Red, 0f, new Vector2(0f, 0f), 1f, SpriteEffects.None, 0.4f);
        }

        public void DrawDebugInformation(SpriteBatch batch)
        {
            // Walking shows an arrow for the facing direction, Waiting shows effect_player, and
            // every other state shows effect_wait. The choice is written to effectTexture, which
            // Draw then renders as the icon.
            if (currentBehavior == CharacterBehavior.Walking)
            {
                switch (viewDirection)
                {
                    case FaceDirection.Left:
                        effectTexture = Debug.effect_left;
                        break;
                    case FaceDirection.Right:
                        effectTexture = Debug.effect_right;
                        break;
                    case FaceDirection.Up:
                        effectTexture = Debug.effect_up;
                        break;
                    case FaceDirection.Down:
                        effectTexture = Debug.effect_down;
                        break;
                }
            }
            else
            {
                effectTexture = Debug.effect_wait;
                if (currentBehavior == CharacterBehavior.Waiting)
                {
                    effectTexture = Debug.effect_player;
                }
            }


            #region draw Frame

            DrawFrame(batch);
            #endregion

        }

        public void DrawName(SpriteBatch batch)
        {
            if (this.ShallDrawName)
            {
                // Centres the name on the feet X and lifts it by 1.05 times the idle texture
                // height. Example: a 40 px wide name at X 100 starts at 80, and with a 128 px idle
                // texture it sits 134.4 px above the feet. LoadContent must run first, because
                // idleTexture is read here.
                float nameLength = Global.nameFont.MeasureString(Name).X;
                Vector2 namePos = new Vector2(this.RealPosition.X - (nameLength / 2), this.RealPosition.Y - this.idleTexture.Height * 1.05f);
                batch.DrawString(Global.nameFont, Name, namePos, Color.Red, 0f, new Vector2(0f, 0f), 1f, SpriteEffects.None, 0.3f);
            }
        }


        #endregion
    }
}
