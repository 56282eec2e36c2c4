/*
 * Plain data for one level: folder name, characters, items, objects, display text, version, index,
 * width, height, tile counts, start and end points, and a tile grid. The three lists start empty;
 * every other field keeps its default, so the tile grid is null until assigned.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;

namespace RolePlaying
{
    public class LevelInfo
    {
        public string folderName;

        public List<NPC> characters = new List<NPC>();
        public List<Item> items = new List<Item>();
        public List<GameObject> objects = new List<GameObject>();

        public string displayString;
        public string version;
        public int lvlIndex;
        public int width, height, tileCountX, tileCountY;
        public Vector2 startLocation, endLocation;
        public MapObject[,] tiles;

        public LevelInfo()
        {

        }
    }
}
