using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace RolePlaying
{
    public class DravaRex : Microsoft.Xna.Framework.Game
    {
        public GraphicsDeviceManager graphics;
        private SpriteBatch backBatch;
        private SpriteBatch hudBatch;

        private Matrix globalTransformation;

        public Vector2 mousePos;

        private int backbufferWidth;
        private int backbufferHeight;

        public string versionString = "DravaRex preRelease - 25 OKT 2022";

        public Vector2 nullVector = new Vector2(0,0);
        public Vector2 statusPosition = new Vector2(0, 0);

        private Camera _camera;
        private int levelIndex = -1;
        public bool DisplaySkipButton = true;
        public Vector2 mapSize;
        private gameSettings settings = new gameSettings();

        Texture2D heart_red_tex;
        Texture2D heart_green_tex;
        Texture2D heart_grey_tex;
        Texture2D heart_lila_tex;
        Texture2D health_overlay;


        private static readonly TimeSpan WarningTime = TimeSpan.FromSeconds(30.0);
        private Level level;
        /// <summary>
        /// determines whether game has level and displays message accordingly
        /// </summary>
        public bool DisplayFinalMessage;

        private bool invIsDisplayed = false;
        public bool shallDisplayInventory { get { return invIsDisplayed; } set { invIsDisplayed = value; } }

        private KeyboardState keyboardState;
        private MouseState mouseState;

        public DravaRex()
        {  
            graphics = new GraphicsDeviceManager(this);

            #if DEBUG
            bool withDebug = false;
            #else
            bool withDebug = false;
            #endif
                        
            {
                graphics.PreferredBackBufferWidth = 1920;  // set this value to the desired width of your window
                graphics.PreferredBackBufferHeight = 1200;   // set this value to the desired height of your window
            }

            Content.RootDirectory = "Content";
            graphics.SupportedOrientations = DisplayOrientation.LandscapeLeft | DisplayOrientation.LandscapeRight;
        }

        protected override void Initialize()
        {
            bool withDebug = false;

            Global.baseScreenSize = new Vector2(1920, 1200);

            IsMouseVisible = false;
            
            base.Initialize();
            graphics.IsFullScreen = true;
            graphics.ApplyChanges();
       
            QuestMaster.Initialize(Content);
            DialogueMaster.Initialize(Content);
            MessageManager.Initialize(Global.baseScreenSize, Content);
            InventoryMaster.Initialize(this.Content);
            OverlayMaster.Initialize(this.Content);
            AmbientSoundMaster.Initialize(Content);

            for (int i = 0; i <=9; i++) Debug.debugtext[i] = "Undefinded";
            Debug.debugtext[0] = versionString;
        }

        protected override void LoadContent()
        {
            backBatch = new SpriteBatch(GraphicsDevice);
            hudBatch = new SpriteBatch(GraphicsDevice);

            // load fonts
            Global.infoFont = Content.Load<SpriteFont>("Fonts/info");
            Global.debugFont = Content.Load<SpriteFont>("Fonts/debug");
            Global.messageFont = Content.Load<SpriteFont>("Fonts/message");
            Global.invFont = Content.Load<SpriteFont>("Fonts/inv");
            Global.invTitleFont = Content.Load<SpriteFont>("Fonts/inv_title");
            Global.nameFont = Content.Load<SpriteFont>("Fonts/name");

            heart_red_tex = Content.Load<Texture2D>("Tiles/HUD/heart_tex");
            heart_green_tex = Content.Load<Texture2D>("Tiles/HUD/heart_poison");
            heart_grey_tex = Content.Load<Texture2D>("Tiles/HUD/heart_grey");
            heart_lila_tex = Content.Load<Texture2D>("Tiles/HUD/mana_heart");

            Debug.effect_down = Content.Load<Texture2D>("Tiles/npc_effect/down");
            Debug.effect_up = Content.Load<Texture2D>("Tiles/npc_effect/up");
            Debug.effect_left = Content.Load<Texture2D>("Tiles/npc_effect/left");
            Debug.effect_right = Content.Load<Texture2D>("Tiles/npc_effect/right");
            Debug.effect_wait = Content.Load<Texture2D>("Tiles/npc_effect/wait");
            Debug.effect_player = Content.Load<Texture2D>("Tiles/npc_effect/player");

            Global.effect_doneQuest = Content.Load<Texture2D>("Tiles/npc_effect/finish_quest");
            Global.effect_newQuest = Content.Load<Texture2D>("Tiles/npc_effect/new_quest");
            Global.effect_pendQuest = Content.Load<Texture2D>("Tiles/npc_effect/work_quest");

            Global.Sound_LevelFinished = Content.Load<SoundEffect>("Sounds/sfx/level_done");

            health_overlay = Content.Load<Texture2D>("Tiles/HUD/hud_health");

            // scale screen to adapt to different screen resolutions
            ScalePresentationArea();

            //Load the levels
            Technicals.GetLevels();

            _camera = new Camera(graphics.GraphicsDevice.Viewport);
            _camera.Zoom = 1.5f;
            //Start the game
            LoadNextLevel();
           
        }

        public void ScalePresentationArea()
        {
            //Work out how much we need to scale our graphics to fill the screen
            backbufferWidth = GraphicsDevice.PresentationParameters.BackBufferWidth;
            backbufferHeight = GraphicsDevice.PresentationParameters.BackBufferHeight;
            float horScaling = backbufferWidth / (Global.baseScreenSize.X);
            float verScaling = backbufferHeight / (Global.baseScreenSize.Y);
            Vector3 screenScalingFactor = new Vector3(horScaling, verScaling, 1);
            globalTransformation = Matrix.CreateScale(screenScalingFactor);
            System.Diagnostics.Debug.WriteLine("Screen Size - Width[" + GraphicsDevice.PresentationParameters.BackBufferWidth + "] Height [" + GraphicsDevice.PresentationParameters.BackBufferHeight + "]");
        }

        protected override void Update(GameTime gameTime)
        {
            MouseState ms = Mouse.GetState();

            if (DisplayFinalMessage)
            {
                base.Update(gameTime);
                return;
            }

            HandleInput(gameTime);
            // was screen resolution changed?
            if (backbufferHeight != GraphicsDevice.PresentationParameters.BackBufferHeight ||
                backbufferWidth != GraphicsDevice.PresentationParameters.BackBufferWidth)
            {
                ScalePresentationArea();
            }

            //this was in input stuff
            keyboardState = Keyboard.GetState();

            level.Update(gameTime, keyboardState);

            QuestMaster.Update(level.Player);
            AmbientSoundMaster.Update(gameTime, level.Player);

            DialogueMaster.Update(gameTime, level.Player);
            OverlayMaster.Update(level, gameTime);

            _camera.UpdateCamera(graphics.GraphicsDevice.Viewport, level.Player);


            // Allows the game to run logic.
            base.Update(gameTime);

            MessageManager.Update();

            // if we reach the exit, load the next level
            if (level.ReachedExit)
                LoadNextLevel();

        }
        private void HandleInput(GameTime gameTime)
        {
            keyboardState = Keyboard.GetState();

            if (level.Player.currentBehavior == PlayerBehavior.Console)
            {
                if (keyboardState.IsKeyDown(Keys.Enter)) //exec command
                {
                    Global.ExecuteConsoleCommand();
                }
                else if (keyboardState.IsKeyDown(Keys.Back))
                    Global.pressedConsoleKey = Keys.Back;
                else if (keyboardState.IsKeyDown(Keys.OemMinus))
                    Global.pressedConsoleKey = Keys.OemMinus;
                else if (keyboardState.IsKeyDown(Keys.Space))
                    Global.pressedConsoleKey = Keys.Space;
                else
                {
                    for (int i = (int)Keys.D0; i <= (int)Keys.Z; i++)
                    {
                        if (keyboardState.IsKeyDown((Keys)i))
                            Global.pressedConsoleKey = (Keys)i;
                    }

                }

                if (keyboardState.IsKeyUp(Global.pressedConsoleKey) && Global.pressedConsoleKey != 0)
                {
                    switch (Global.pressedConsoleKey)
                    {
                        case Keys.Space:
                            Global.consoleInput += " "; break;
                        case Keys.OemMinus:
                            Global.consoleInput += "_"; break;
                        case Keys.Back:
                            if (Global.consoleInput.Length > 0)
                            {
                                Global.consoleInput = Global.consoleInput.Remove(Global.consoleInput.Length - 1, 1);
                            }
                            break;
                        case Keys.D0:
                        case Keys.D1:
                        case Keys.D2:
                        case Keys.D3:
                        case Keys.D4:
                        case Keys.D5:
                        case Keys.D6:
                        case Keys.D7:
                        case Keys.D8:
                        case Keys.D9:
                            Global.consoleInput += (Global.pressedConsoleKey.ToString())[1];
                            break;
                        default:
                            Global.consoleInput += Global.pressedConsoleKey.ToString().ToLower();
                            break;
                    }
                    Global.pressedConsoleKey = Keys.None;
                }
            }



        }

        private void LoadNextLevel()
        {
            // find path of the next level
            levelIndex++;
            if(level != null) level.Dispose();
            if(levelIndex == 4)
            {
                DisplayFinalMessage = true;
            }
            else
            {
            string levelDir = string.Format("Content/Levels/{0}", Global.levelNames[levelIndex]);

            
            Stream mh = TitleContainer.OpenStream(levelDir + "/height.ldf");

                // load the level
                using (Stream fs = TitleContainer.OpenStream(levelDir + "/tiles.ldf"))
                {
                    level = new Level(Services, fs, mh ,Global.levelNames[levelIndex], levelIndex, _camera);
                }

                Global.currentLevel = level;
            }
        }


        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);

            if (DisplayFinalMessage)
            {
                hudBatch.Begin();
                Global.DrawShadowedString(hudBatch, Global.messageFont, "Ende - Danke fürs Spielen!", Global.center, Color.Wheat);
                hudBatch.End();
                base.Draw(gameTime);
                return;
            }

            // begin the sprite batch effect
            // Transform binds the camera and all components together
            backBatch.Begin(SpriteSortMode.Immediate, null, null, null, null, null, _camera.Transform);

            level.DrawBackGroundAndGroundTexture(gameTime, backBatch);

            level.DrawLowerObjects(gameTime, backBatch);

            level.DrawPlayer(gameTime, backBatch);

            level.DrawHideTexture(gameTime, backBatch);

            backBatch.End();
            
            hudBatch.Begin();

            OverlayMaster.Draw(gameTime, hudBatch, level);

            DialogueMaster.Draw(hudBatch);
            DrawHud(gameTime);




            hudBatch.End();

            base.Draw(gameTime);
        }

        private void DrawHud(GameTime gameTime)
        {
            IsMouseVisible = false;
            Rectangle titleSafeArea = GraphicsDevice.Viewport.TitleSafeArea;
            int HUDx = (int)(level.Player.RealPosition.X - Global.baseScreenSize.X / 2);
            int HUDy = (int)(level.Player.RealPosition.Y - Global.baseScreenSize.Y / 2);
            Vector2 hudLocation = new Vector2(_camera.Transform.M11, _camera.Transform.M12);
            Vector2 hudLocation2 = new Vector2(_camera.Position.X - Global.baseScreenSize.X / 2, _camera.Position.Y - Global.baseScreenSize.Y / 2);

            // Health Points zeichnen
            DrawHealthPoints(level.Player);

            // Mana Points zeichnen
            DrawManaPoints(level.Player);

            float LineDistance = Global.debugFont.MeasureString(versionString).Y;

            MessageManager.Draw(hudBatch);


            switch (level.Player.currentBehavior)
            {
                case PlayerBehavior.Console:
                    Global.DrawShadowedString(
                        hudBatch,
                       Global.debugFont,
                       "Console: " + Global.consoleInput,
                       hudLocation + new Vector2(0, LineDistance * 13),
                       Color.Wheat);
                    break;
                default:
                    break;
            }


            if (Global.ShowDebugInformation == true)
            {
                for (int i = 0; i <= 14; i++)
                {
                    Global.DrawShadowedString(
                        hudBatch,
                       Global.debugFont,
                       Debug.debugtext[i],
                       hudLocation + new Vector2(0, LineDistance * (i)),
                       Color.Yellow);
                }
            }

            if (Global.ShowKeyBindings == true)
            {
                float KeyBindingTop = 0.0f;
                if (Global.ShowDebugInformation == true)
                {
                    KeyBindingTop = 20.0f;
                }

                Color TextColor = Color.Black;
                Global.DrawShadowedString(
                        hudBatch,
                       Global.debugFont,
                       "Bewegung: W A S D",
                       hudLocation + new Vector2(0, LineDistance * (KeyBindingTop)),
                       Color.Yellow);
                Global.DrawShadowedString(
                        hudBatch,
                       Global.debugFont,
                       "Auswahl: Pfeiltasten",
                       hudLocation + new Vector2(0, LineDistance * (KeyBindingTop + 1)),
                       Color.Yellow);
                Global.DrawShadowedString(
                        hudBatch,
                       Global.debugFont,
                       "Interagieren: E",
                       hudLocation + new Vector2(0, LineDistance * (KeyBindingTop + 2)),
                       Color.Yellow);
                Global.DrawShadowedString(
                        hudBatch,
                       Global.debugFont,
                       "Inventar: I",
                       hudLocation + new Vector2(0, LineDistance * (KeyBindingTop + 3)),
                       Color.Yellow);
                Global.DrawShadowedString(
                        hudBatch,
                       Global.debugFont,
                       "Tagebuch: H",
                       hudLocation + new Vector2(0, LineDistance * (KeyBindingTop + 4)),
                       Color.Yellow);
                Global.DrawShadowedString(
                        hudBatch,
                       Global.debugFont,
                       "Schließen: Backspace",
                       hudLocation + new Vector2(0, LineDistance * (KeyBindingTop + 5)),
                       Color.Yellow);
            }
            else
            {

                float KeyBindingTop = 0.0f;
                if (Global.ShowDebugInformation == true)
                {
                    KeyBindingTop = 20.0f;
                }

                Color TextColor = Color.Black;
                Global.DrawShadowedString(
                        hudBatch,
                       Global.debugFont,
                       "Tastenbelegung: K",
                       hudLocation + new Vector2(0, LineDistance * (KeyBindingTop)),
                       Color.Yellow);
            }
        }

        /// <summary>
        /// Hier werden die Lebenspunkte des Spielers auf der 
        /// Benutzeroberfläche gezeichnet
        /// </summary>
        /// <param name="player"></param>
        void DrawHealthPoints(Player player)
        {
            Vector2 offset = new Vector2(1);
            Vector2 screen_size = new Vector2(1);

            Vector2 twiceTexOffset = new Vector2(52, 0);

            float hudscaler = 1f;

            if (backbufferWidth == 1920)
            {
                hudscaler = 0.5f;
                offset = new Vector2(Global.baseScreenSize.X - 600 / 2, 0);
                screen_size = new Vector2(20,16 * 1.125f);
            }
            else
            {
                hudscaler = 1;
                offset = new Vector2(Global.baseScreenSize.X - 600, 0);
                screen_size = new Vector2(20, 35);
            }


            // Von aktiven HP Herzen anzuzeigendes Bild wählen
            Texture2D activeHealthHeart;
            if (player.IsPoisoned)
                activeHealthHeart = heart_green_tex;
            else
                activeHealthHeart = heart_red_tex;

            hudBatch.Draw(
                health_overlay,
                offset, // relative screen position
                null,
                Color.White,
                0f, new Vector2(0, 0),
                hudscaler, // relative screen size
                SpriteEffects.None,
                0.2f);

            int i = 0;

            for (int hp = 0; hp <= 90; hp += 10)
            {
                Vector2 position = offset + (screen_size + twiceTexOffset * hudscaler * i);

                // aktiver HP-Block
                if (player.HP > hp)
                {
                    // anteilig aktiver Block
                    if (player.HP < hp + 10)
                    {
                        hudBatch.Draw(
                            heart_grey_tex,
                            position, // relative screen position
                            null,
                            Color.White,
                            0f, new Vector2(0, 0),
                            hudscaler, // relative screen size
                            SpriteEffects.None,
                            0.2f);

                        hudBatch.Draw(
                           activeHealthHeart,
                           position + new Vector2(11*hudscaler,11*hudscaler), // relative screen position
                           null,
                           Color.White,
                           0f, new Vector2(0, 0),
                           hudscaler / 2, // relative screen size
                           SpriteEffects.None,
                           0.2f);
                    }
                    // voll aktiver Block
                    else
                    {
                        hudBatch.Draw(
                           activeHealthHeart,
                           position, // relative screen position
                           null,
                           Color.White,
                           0f, new Vector2(0, 0),
                           hudscaler, // relative screen size
                           SpriteEffects.None,
                           0.2f);

                    }
                }
                else if (player.HP <= hp)
                {
                    hudBatch.Draw(
                            heart_grey_tex,
                            position, // relative screen position
                            null,
                            Color.White,
                            0f, new Vector2(0, 0),
                            hudscaler, // relative screen size
                            SpriteEffects.None,
                            0.2f);
                }
                i += 1;
            }
        }

        /// <summary>
        /// Hier werden die Mana des Spielers auf der 
        /// Benutzeroberfläche gezeichnet
        /// </summary>
        /// <param name="player"></param>
        void DrawManaPoints(Player player)
        {
            Vector2 offset = new Vector2(1);
            Vector2 screen_size = new Vector2(1);

            Vector2 twiceTexOffset = new Vector2(52, 0);

            float hudscaler = 1f;

            if (backbufferWidth == 1920)
            {
                hudscaler = 0.5f;
                offset = new Vector2(Global.baseScreenSize.X - 600 / 2, 0);
                screen_size = new Vector2(20, 46);
            }
            else 
            {
                hudscaler = 1;
                offset = new Vector2(Global.baseScreenSize.X - 600, 0);
                screen_size = new Vector2(20, 93);
            }


            int i = 0;

            for (int mp = 0; mp <= 90; mp += 10)
            {
                Vector2 position = offset + (screen_size + twiceTexOffset * hudscaler * i);

                // aktiver MP-Block
                if (player.MP > mp)
                {
                    // anteilig aktiver Block
                    if (player.MP < mp + 10)
                    {
                        hudBatch.Draw(
                            heart_grey_tex,
                            position, // relative screen position
                            null,
                            Color.White,
                            0f, new Vector2(0, 0),
                            hudscaler, // relative screen size
                            SpriteEffects.None,
                            0.2f);

                        hudBatch.Draw(
                           heart_lila_tex,
                           position + new Vector2(11 * hudscaler, 11 * hudscaler), // relative screen position
                           null,
                           Color.White,
                           0f, new Vector2(0, 0),
                           hudscaler / 2, // relative screen size
                           SpriteEffects.None,
                           0.2f);
                    }
                    // voll aktiver Block
                    else
                    {
                        hudBatch.Draw(
                           heart_lila_tex,
                           position, // relative screen position
                           null,
                           Color.White,
                           0f, new Vector2(0, 0),
                           hudscaler, // relative screen size
                           SpriteEffects.None,
                           0.2f);

                    }
                }
                else if (player.MP <= mp)
                {
                    hudBatch.Draw(
                            heart_grey_tex,
                            position, // relative screen position
                            null,
                            Color.White,
                            0f, new Vector2(0, 0),
                            hudscaler, // relative screen size
                            SpriteEffects.None,
                            0.2f);
                }
                i += 1;
            }
        }
    }
    
}
