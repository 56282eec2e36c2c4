/*
 * Draws the inventory and quest book overlays on top of the game. When a chest is open, its
 * inventory appears on the right. The player's inventory appears on the left with a selection
 * frame and the framed item's name, stats and description. Otherwise the quest book lists the
 * quests. Positions come from the screen geometry and slot tables in Global, and the selection
 * state comes from InventoryMaster. LoadContent, called through Initialize, must run before Draw.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Linq;

namespace RolePlaying
{
    public static class OverlayMaster
    {
        /// <summary>
        /// Scale applied to the overlays and slot offsets, and to items; both are 1, so textures
        /// are drawn at their own size.
        /// </summary>
        static Vector2 scaleVector = new Vector2(1, 1);
        static Vector2 itemScaleVector = new Vector2(1, 1);

        public static Level level;

        public static Texture2D InventoryOverlay;
        public static Texture2D ItemFrame;
        public static Texture2D QuestOverlay;

        /// <summary>
        /// Size of the inventory texture; reading it requires the texture to be loaded.
        /// </summary>
        static Vector2 invSize { get { return new Vector2(InventoryOverlay.Width, InventoryOverlay.Height); } }

        static Vector2 leftInventoryPos { get
            {
                // Because center.Y is half the screen height, y works out to half the overlay
                // height, e.g. 300 for a 600 px tall overlay. x sits a tenth of the screen width
                // from the left, e.g. 192 on a 1920 px screen.
                float y = (Global.center.Y - ((Global.baseScreenSize.Y / 2) - invSize.Y / 2));
                float x = (Global.center.X - ((Global.baseScreenSize.X / 2.5f)));
                return new Vector2(x, y);
            }
        }

        static Vector2 rightInventoryPos
        {
            get
            {
                float y = (Global.center.Y - ((Global.baseScreenSize.Y / 2) - invSize.Y / 2));
                // The right inventory starts one 7.5th of the screen width right of center, e.g.
                // 960 + 256 = 1216 on a 1920 px screen.
                float x = Global.center.X + ((Global.baseScreenSize.X / 7.5f));
                return new Vector2(x, y);
            }
        }

        /// <summary>
        /// Frame_X and Frame_Y are one-based column and row numbers, hence the minus one. The frame
        /// sits on whichever inventory has the focus and is nudged 4 px left and 3 px up around the
        /// slot.
        /// </summary>
        public static Vector2 FramePosition()
        {
            Vector2 invAnchor = leftInventoryPos;
            if (InventoryMaster.FrameOnSecondInventory)
                invAnchor = rightInventoryPos;

            Vector2 framePosition = invAnchor + new Vector2(Global.Inventory_X_Self[InventoryMaster.Frame_X - 1], Global.Inventory_Y_Self[InventoryMaster.Frame_Y - 1]) + new Vector2(-4, -3);
            
            return framePosition;
        }

        public static void LoadContent(ContentManager content)
        {
            InventoryOverlay = content.Load<Texture2D>("Tiles/HUD/inventory");
            ItemFrame = content.Load<Texture2D>("Tiles/HUD/item_frame");
            QuestOverlay = content.Load<Texture2D>("Tiles/HUD/questbook");
        }

        public static void Initialize(ContentManager content)
        {
            LoadContent(content);
        }
        public static void Update(Level level_, GameTime time)
        {
            level = level_;
        }

        public static void Draw(GameTime gameTime, SpriteBatch batch, Level level)
        {
            // Draw Chest Inventory
            if (InventoryMaster.DisplaySecondInventory)
            {
                float titleWidth = Global.infoFont.MeasureString("Kiste").X;
                Vector2 titleOffset = new Vector2(titleWidth / 2, 0);
                // The chest title is centered around a point 320 px into the overlay and 25 px
                // down from its top.
                Vector2 titlePosition = rightInventoryPos - titleOffset + new Vector2(320, 25) * scaleVector;
                
                // HUD
                batch.Draw(InventoryOverlay, rightInventoryPos, null, Color.White, 0, new Vector2(0, 0), scaleVector, SpriteEffects.None, 0);
                Global.DrawShadowedString(batch, Global.invTitleFont, "Kiste", titlePosition, Color.Red);

                // InvItems
                for (int i = 0; i <= InventoryMaster.SecondInventory.Count - 1; i++)
                {
                    // Items fill the slots in list order, so item i uses slot position i.
                    Vector2 position = rightInventoryPos + (Global.InventoryPositions_Self[i] * scaleVector);
                    batch.Draw(InventoryMaster.SecondInventory[i].texture, position, null, Color.White, 0, new Vector2(0, 0), itemScaleVector, SpriteEffects.None, 0);
                }
            }

            // DRAW INVENTORY
            if (level.Player.currentBehavior == PlayerBehavior.Inventory || (level.Player.currentBehavior == PlayerBehavior.Interacting && level.Player.InteractingObject.type == GameObjectType.Chest))
            {
                // TITLE PROPERTIES
                float playerTitleLength = Global.infoFont.MeasureString("Spieler").X;

                float textHeight = Global.invTitleFont.MeasureString("Spieler").Y;
                
                float nameBottom = Global.infoFont.MeasureString("Leo").Y;
                // Integer division splits the overlay height into 20 parts. The item title goes
                // 18.125 parts down, and the description one text line below it. Example: a height
                // of 640 gives parts of 32 and a title 580 px down.
                float heightPart = InventoryOverlay.Height / 20;

                // TITLE LOCATIONS
                Vector2 titleOffset = new Vector2(playerTitleLength / 2, 0);

                Vector2 playerTitle = leftInventoryPos - titleOffset + new Vector2(320, 15) * scaleVector;
                Vector2 titleOne = leftInventoryPos + new Vector2(InventoryOverlay.Width / 2, heightPart * 18.125f);
                Vector2 titleTwo = titleOne + new Vector2(0, textHeight);

                // DRAW FIRST (PLAYER) INVENTORY DATA
                // HUD
                batch.Draw(InventoryOverlay, leftInventoryPos, null, Color.White, 0, new Vector2(0, 0), scaleVector, SpriteEffects.None, 0);
                Global.DrawShadowedString(batch, Global.invTitleFont, "Spieler", playerTitle, Color.Red);

                // INV ITEMS
                for (int i = 0; i <= level.Player.ItemsInInvCount() - 1; i++)
                {
                    
                    float x = Global.invTitleFont.MeasureString(level.Player.Inventory[i].Count.ToString()).X;
                    Vector2 position = leftInventoryPos + (Global.InventoryPositions_Self[i] * scaleVector);
                    batch.Draw(level.Player.Inventory[i].texture, position, null, Color.White, 0, new Vector2(0, 0), itemScaleVector, SpriteEffects.None, 0);
                    // The stack count is drawn at the slot's top-left corner, over the item
                    // texture.
                    Global.DrawShadowedString(batch, Global.invFont, level.Player.Inventory[i].Count.ToString(), position, Color.Red);
                }
                
                // ITEM FRAME
                batch.Draw(ItemFrame, FramePosition(), null, Color.DarkBlue, 0, new Vector2(0, 0), scaleVector, SpriteEffects.None, 0);

                // INFO
                // INFO | SETUP
                Item item = new DummyItem(level, 1);
                float itemTitleWidth = 0;
                float itemDescriptionWidth = 0;

                string title = "";
                string description = "";
                
                // INFO | DATA SELECTION
                if (InventoryMaster.DisplaySecondInventory && InventoryMaster.FrameOnSecondInventory && InventoryMaster.FrameIndex() - 1 < InventoryMaster.SecondInventory.Count)
                    item = InventoryMaster.SecondInventory[InventoryMaster.FrameIndex() - 1];
                else if (!InventoryMaster.FrameOnSecondInventory && InventoryMaster.FrameIndex() - 1 < level.Player.Inventory.Count)
                    item = level.Player.Inventory[InventoryMaster.FrameIndex() - 1];

                // FrameIndex is one-based. If the frame is on an empty slot, or on a chest slot
                // while no chest is shown, the placeholder DummyItem stays selected and its name
                // and description are shown.
                title = item.Name;
                description = item.Description;

                // Stats are appended only when they are nonzero, e.g. HP 5 and MP 3 give "Name |
                // HP: 5  | MP: 3".
                if (item.HP != 0)
                    title += string.Format(" | HP: {0} ", item.HP);
                if (item.MP != 0)
                    title += string.Format(" | MP: {0}", item.MP);

                // INFO | DATA DRAWING
                itemTitleWidth = Global.invTitleFont.MeasureString(title).X;
                itemDescriptionWidth = Global.invFont.MeasureString(description).X;

                // Both lines are centered on the overlay's middle by subtracting half of their
                // measured width.
                Global.DrawShadowedString(batch, Global.invFont, description, titleTwo - new Vector2(itemDescriptionWidth / 2, 0), Color.DarkBlue);
                Global.DrawShadowedString(batch, Global.invTitleFont, title, titleOne - new Vector2(itemTitleWidth / 2, 0), Color.Red);

            }
            else if (level.Player.currentBehavior == PlayerBehavior.QuestBook) // DRAW QUESTBOOK
            {
                float titleWidth = Global.infoFont.MeasureString("Tagebuch").X;
                float titleHeight = Global.infoFont.MeasureString("Tagebuch").Y;

                // The quest book is centered on the screen; the list starts 175 px right of and 30
                // px below its top-left corner.
                Vector2 bookPosition = Global.center - new Vector2(QuestOverlay.Width / 2, QuestOverlay.Height / 2);

                Vector2 titlePosition = bookPosition - new Vector2(titleWidth / 2, 0) + new Vector2(320, 15) * scaleVector;
                Vector2 space = bookPosition + new Vector2(175, 30);

                batch.Draw(QuestOverlay, bookPosition, null, Color.White, 0, new Vector2(0, 0), scaleVector, SpriteEffects.None, 0);
                Global.DrawShadowedString(batch, Global.invTitleFont, "Tagebuch", titlePosition, Color.Red);

                int questIndex = 0;
                foreach (var quest in QuestMaster.allQuests.Values)
                {
                    // Only quests whose state lies between New and Finished in enum order are
                    // listed, in the dictionary's enumeration order.
                    if (quest.State >= QuestState.New && quest.State <= QuestState.Finished)
                    {
                        // The index is raised before drawing, so the first quest sits one row
                        // below the list start; rows are 1.25 title heights apart.
                        questIndex++;
                        Global.DrawShadowedString(batch, Global.invFont, quest.DisplayName, space + new Vector2(0, questIndex * (titleHeight * 1.25f)), Color.Black);
                    }
                }

                // If no quest is listed, a placeholder line is drawn in the first row.
                if (questIndex == 0)
                {
                    questIndex = 1;
                    Global.DrawShadowedString(batch, Global.invTitleFont, "Keine aktiven Aufgaben...", space + new Vector2(0, questIndex * (titleHeight * 1.25f)), Color.Black);
                }
            }
        }
    }
}
