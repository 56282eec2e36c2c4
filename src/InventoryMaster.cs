/*
 * Static cursor and transfer logic for a two-panel item grid: the player's inventory, and a second
 * list taken from the object the player is interacting with. The cursor is a 1-based column and
 * row in a grid four columns wide, and FrameIndex turns it into a 1-based slot. MoveInventoryFrame
 * steps the cursor and can hop between panels. Update acts on the player's take and use requests.
 * All of this state is static, so a single cursor serves the whole game.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Input;

namespace RolePlaying
{
    public class InventoryMaster
    {
        /// <summary>
        /// Contents of the second panel. Update replaces this list with the interacting object's
        /// inventory each time the player hands an item over.
        /// </summary>
        public static List<Item> SecondInventory = new List<Item>();

        /// <summary>
        /// DisplaySecondInventory says a second panel is shown. FrameOnSecondInventory says the
        /// cursor is in that panel, so the slot then indexes SecondInventory.
        /// </summary>
        public static bool DisplaySecondInventory { get; set; }
        public static bool FrameOnSecondInventory { get; set; }

        public static int Frame_X = 1, Frame_Y = 1;
        /// <summary>
        /// Down uses Old_Frame_Y to undo a step that lands past the player's last item.
        /// </summary>
        public static int Old_Frame_X = 1, Old_Frame_Y = 1;

        /// <summary>
        /// Slot number with four slots per row. For example, column 3, row 2 gives 3 + 1 * 4 = 7,
        /// which is list index 6.
        /// </summary>
        public static int FrameIndex()
        {
            return Frame_X + (Frame_Y - 1) * 4;
        }

        public static void MoveInventoryFrame(FaceDirection direction, Player player)
        {
            switch (direction)
            {
                // Left from column 1 only acts on the second panel. It returns to the player's
                // panel at the column of the player's last item in the first row, or at column 4
                // when the player has four or more items. The row is kept.
                case FaceDirection.Left:
                    Old_Frame_X = Frame_X;
                    if (Frame_X > 1)
                        Frame_X--;
                    else if (Frame_X == 1)
                    {
                        if (FrameOnSecondInventory)
                        {
                            if (player.Inventory.Count() < 4)
                            {
                                Frame_X = Math.Max(1, player.Inventory.Count());
                            }
                            else
                            {
                                Frame_X = 4;
                            }                           
                            FrameOnSecondInventory = false;
                        }
                    }
                    break;
                case FaceDirection.Right:
                    Old_Frame_X = Frame_X;
                    // Column 5 is never kept. It enters the second panel at column 1 when that
                    // panel is shown and the cursor is not already in it; otherwise the cursor
                    // snaps back to 4.
                    if (Frame_X < 5)
                        Frame_X++;
                    if (Frame_X == 5)
                    {
                        if (DisplaySecondInventory && !FrameOnSecondInventory)
                        {
                            FrameOnSecondInventory = true;
                            Frame_X = 1;
                        }
                        else
                            Frame_X = 4;
                    }
                    // When the new slot lies past the player's last item, the cursor moves to the
                    // shown second panel. For example, with 3 items, stepping right from column 3,
                    // row 1 gives slot 4, which is greater than 3.
                    if (player.Inventory.Count() < FrameIndex())
                    {
                        if (!FrameOnSecondInventory && DisplaySecondInventory)
                        {
                            FrameOnSecondInventory = true;
                            Frame_X = 1;
                        }
                    }

                    break;
                case FaceDirection.Up:
                    Old_Frame_Y = Frame_Y;
                    // Row 1 is the top limit.
                    if (Frame_Y > 1)
                        Frame_Y--;
                    break;
                case FaceDirection.Down:
                    Old_Frame_Y = Frame_Y;
                    // Rows go down to 6. A step that lands past the player's count is undone. With
                    // 5 items, column 2, moving from row 1 to row 2 gives slot 6, so the cursor
                    // stays on row 1. This check counts the player's list whichever panel holds
                    // the cursor.
                    if (Frame_Y <  6)
                        Frame_Y++;
                    if (player.Inventory.Count() < FrameIndex())
                    {
                        Frame_Y = Old_Frame_Y;
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Returns the cursor to the first slot of the player's panel. The Old_Frame values are
        /// left unchanged.
        /// </summary>
        public static void ResetFramePosition()
        {
            Frame_X = Frame_Y = 1;
            FrameOnSecondInventory = false;
        }

        public static void ClosePlayerInventory()
        {
        
        }

        public static void Initialize(ContentManager content)
        {

        }

        public static void Update(Player player, GameTime gameTime)
        {
            #region Take an Item

            if (player.ShallTakeItem)
            {
                // The flag is cleared before any checks, so each request moves at most one item,
                // even when the slot is empty.
                player.ShallTakeItem = false;

                // On the second panel, the item goes to the player and leaves SecondInventory, and
                // the cursor stays where it is.
                if (FrameOnSecondInventory && FrameIndex() <= SecondInventory.Count)
                {
                    player.AddToInventory(SecondInventory[FrameIndex() - 1]);
                    SecondInventory.RemoveAt(FrameIndex() - 1);
                    
                }
                else if (!FrameOnSecondInventory && FrameIndex() <= player.Inventory.Count)
                {
                    // The item is read before RemoveAt shifts the list. SecondInventory is then
                    // refreshed from the object so the panel shows its new contents, and the
                    // cursor resets.
                    player.InteractingObject.AddToInventory(player.Inventory[FrameIndex() - 1]);
                    player.Inventory.RemoveAt(FrameIndex() - 1);

                    SecondInventory = player.InteractingObject.GetInventory();
                    ResetFramePosition();
                }
            }

            #endregion

            #region Use an Item
            if (player.ShallUseInventoryItem)
            {
                player.ShallUseInventoryItem = false;

                // Slots past the player's last item do nothing. The slot is at least 1, because
                // both coordinates start at 1 and never go below 1.
                if (FrameIndex() > player.Inventory.Count)
                {

                }
                else
                {
                    Item i = player.Inventory[FrameIndex() - 1];
                    i.UseItem(gameTime, player);
                    // The cursor is reset because UseItem can call actor.RemoveItem, which may
                    // shorten the list under the cursor.
                    ResetFramePosition();
                }
            }
            #endregion
        }
    }
}
