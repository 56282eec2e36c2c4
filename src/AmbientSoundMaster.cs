/*
 * Plays location-based ambient audio from static shared state. Initialize loads thirteen effects
 * and sets the first bird moment, so it must run before Update or either Play method. Each Update
 * finds the region whose rectangle the player's bounds hit first. It plays that region's ambient
 * sound on entry, and again once the sound has ended plus a random gap. Outside the cave and ruins
 * it also plays a random bird or insect sound every few seconds.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace RolePlaying
{
    public static class AmbientSoundMaster
    {
        private static SoundEffect sound_uhu;
        private static SoundEffect sound_bird1;
        private static SoundEffect sound_bird2;
        private static SoundEffect sound_bird3;
        private static SoundEffect sound_bird4;
        private static SoundEffect sound_crow;
        private static SoundEffect sound_insects;

        private static SoundEffect sound_ambient_forest;
        private static SoundEffect sound_ambient_forest2;
        private static SoundEffect sound_ambient_plains;
        private static SoundEffect sound_ambient_plateau;
        private static SoundEffect sound_ambient_ruins;
        private static SoundEffect sound_ambient_caveEntry;

        /// <summary>
        /// Regions are given in tiles scaled by Global.tileSize, and a Rectangle's size is added to
        /// its top-left corner, so the forest covers tiles x 1 to 9 and y 8 to 19.
        /// </summary>
        private static Point forestTop = new Point(1 * Global.tileSize, 8 * Global.tileSize);
        private static Point forestSize = new Point(9 * Global.tileSize, 12 * Global.tileSize);
        public static Rectangle ForestRegion = new Rectangle(forestTop, forestSize);

        private static Point ruinTop = new Point(19 * Global.tileSize, 10 * Global.tileSize);
        private static Point ruinSize = new Point(7 * Global.tileSize, 5 * Global.tileSize);
        public static Rectangle RuinRegion = new Rectangle(ruinTop, ruinSize);

        private static Point caveTop = new Point(3 * Global.tileSize, 24 * Global.tileSize);
        private static Point caveSize = new Point(4 * Global.tileSize, 3 * Global.tileSize);
        public static Rectangle CaveRegion = new Rectangle(caveTop, caveSize);

        private static Point plainsTop = new Point(14 * Global.tileSize, 23 * Global.tileSize);
        private static Point plainsSize = new Point(18 * Global.tileSize, 10 * Global.tileSize);
        public static Rectangle PlainsRegion = new Rectangle(plainsTop, plainsSize);

        private static Point plateauTop = new Point(18 * Global.tileSize, 16 * Global.tileSize);
        private static Point plateauSize = new Point(14 * Global.tileSize, 3 * Global.tileSize);
        public static Rectangle PlateauRegion = new Rectangle(plateauTop, plateauSize);

        /// <summary>
        /// Starts as kNone, the enum's zero value, so a player who begins outside every region
        /// causes no region change on the first Update.
        /// </summary>
        public static eRegionType CurrentRegion;

        /// <summary>
        /// Gives a gap of 3 to 9 whole seconds, since Next excludes its upper bound; the generator
        /// is seeded with the current wall-clock second, so calls within the same second return the
        /// same gap.
        /// </summary>
        private static TimeSpan GetNextTimeForBird
        {
            get
            {
                Random random = new Random(System.DateTime.Now.Second);
                int seconds = random.Next(3, 10);
                TimeSpan nextTime = new TimeSpan(0,0,seconds);

                return nextTime;
            }
        }
        /// <summary>
        /// Game time after which the region's ambient sound plays again; only PlayAmbientSound
        /// moves it forward.
        /// </summary>
        private static TimeSpan TimeForNextAmbientSound { get; set; }

        private static TimeSpan MomentForBird{ get; set; }


        public static void Initialize(ContentManager Content)
        {
            // Two seconds, so the first bird can play shortly after the game starts.
            MomentForBird = new TimeSpan(0, 0, 2);
            
            
            sound_uhu = Content.Load<SoundEffect>("Sounds/ambient/uhu");
            sound_bird1 = Content.Load<SoundEffect>("Sounds/ambient/bird1");
            sound_bird2 = Content.Load<SoundEffect>("Sounds/ambient/bird2");
            sound_bird3 = Content.Load<SoundEffect>("Sounds/ambient/bird3");
            sound_bird4 = Content.Load<SoundEffect>("Sounds/ambient/bird4");
            sound_crow = Content.Load<SoundEffect>("Sounds/ambient/crow");
            sound_insects = Content.Load<SoundEffect>("Sounds/ambient/insects");

            sound_ambient_forest = Content.Load<SoundEffect>("Sounds/ambient/ambient_forest");
            sound_ambient_forest2 = Content.Load<SoundEffect>("Sounds/ambient/ambient_forest2");
            sound_ambient_plains = Content.Load<SoundEffect>("Sounds/ambient/ambient_plains");
            sound_ambient_plateau = Content.Load<SoundEffect>("Sounds/ambient/ambient_plateau");
            sound_ambient_ruins = Content.Load<SoundEffect>("Sounds/ambient/ambient_ruin");
            sound_ambient_caveEntry = Content.Load<SoundEffect>("Sounds/ambient/ambient_cave");
        }

        public static void Update(GameTime gameTime, Player player)
        {
            //Set Region           
            eRegionType newRegion = eRegionType.kNone;
            // The first intersecting region wins, so if the player's bounds straddle two regions,
            // the earlier test in this chain (Plains first, Plateau last) decides.
            if (player.BoundingRectangle.Intersects(PlainsRegion))
            {
                newRegion = eRegionType.kPlains;
            }
            else if (player.BoundingRectangle.Intersects(ForestRegion))
            {
                newRegion = eRegionType.kForest;
            }
            else if (player.BoundingRectangle.Intersects(RuinRegion))
            {
                newRegion = eRegionType.kRuins;
            }
            else if (player.BoundingRectangle.Intersects(CaveRegion))
            {
                newRegion = eRegionType.kCave;
            }
            else if (player.BoundingRectangle.Intersects(PlateauRegion))
            {
                newRegion = eRegionType.kPlateau;
            }

            //if player isn't inside any region newRegion = kNone
            if (newRegion != CurrentRegion) //entered a new region
            {
                // Any change, including leaving every region for kNone, plays the new region's
                // sound at once instead of waiting for the schedule.
                CurrentRegion = newRegion;
                PlayAmbientSound(gameTime);
            }
            else
            {
                // Outside all regions PlayAmbientSound finds no sound and leaves the schedule
                // unchanged, so this test can stay true and is rechecked every frame without
                // effect.
                if (gameTime.TotalGameTime > TimeForNextAmbientSound)
                    PlayAmbientSound(gameTime);
            }

            // Birds play in the plains, forest and plateau, and outside all regions, but not in
            // the cave or ruins; there MomentForBird is left alone, so leaving either region can
            // give a bird on the next Update.
            if (CurrentRegion != eRegionType.kCave && CurrentRegion != eRegionType.kRuins)
            {
                if (gameTime.TotalGameTime > MomentForBird)
                {
                    PlayBirdSound();
                    // For example, at 42 s of game time with a gap of 5 s, the next bird is due at
                    // 47 s.
                    MomentForBird = gameTime.TotalGameTime + GetNextTimeForBird;
                }
            }
        }

        public static void PlayBirdSound()
        {
            Random random = new Random(System.DateTime.Now.Second);
            // Next(1, 7) yields 1 through 6, so every value matches a case below and birdCurrent
            // is set once Initialize has run.
            int birdIndex = random.Next(1, 7);

            SoundEffect birdCurrent = null;

            switch (birdIndex)
            {
                case 1:
                    birdCurrent = sound_bird1;
                    break;

                case 2:
                    birdCurrent = sound_bird2;
                    break;

                case 3:
                    birdCurrent = sound_bird3;
                    break;

                case 4:
                    birdCurrent = sound_bird4;
                    break;

                case 5:
                    birdCurrent = sound_crow;
                    break;

                case 6:
                    birdCurrent = sound_insects;
                    break;
            }

            birdCurrent.Play(Global.VolumeAmbient,0.0f,0.0f);
            
        }

        public static void PlayAmbientSound(GameTime gameTime)
        {
            SoundEffect soundCurrent = null;

            // kNone matches no case, which leaves soundCurrent null, so nothing plays and the
            // schedule keeps its old value.
            switch (CurrentRegion)
            {
                case eRegionType.kForest:
                    Random random = new Random(System.DateTime.Now.Second);
                    // Next(0, 2) gives 0 or 1, so the forest picks either loop with equal odds.
                    int index = random.Next(0, 2);
                    if (index == 1)
                        soundCurrent = sound_ambient_forest2;
                    else
                        soundCurrent = sound_ambient_forest;

                    break;
                case eRegionType.kPlateau:
                    soundCurrent = sound_ambient_plateau;
                    break;
                case eRegionType.kPlains:
                    soundCurrent = sound_ambient_plains;
                    break;
                case eRegionType.kRuins:
                    soundCurrent = sound_ambient_ruins;
                    break;
                case eRegionType.kCave:
                    soundCurrent = sound_ambient_caveEntry;
                    break;
                    
            }

            if (soundCurrent != null)
            {
                soundCurrent.Play(Global.VolumeAmbient,0.0f,0.0f);
                // The next play waits until the sound ends plus 3 to 9 seconds; for example, a 20
                // s effect started at 100 s with a 5 s gap is next due at 125 s.
                TimeForNextAmbientSound = gameTime.TotalGameTime + soundCurrent.Duration + GetNextTimeForBird;
            }
                
        }

        static void PlaySound(eSoundIndex _SoundIndex)
        {
           
        }

        static void StopCurrentSound()
        {
        }
    }
}
