/*
 * Scans the level folders under Content/Levels and parses each folder's .ldf description into a
 * LevelInfo added to Global.Levels. GetLevels registers only folders holding exactly two files,
 * and GetLevelInformation reads key:value lines and rejects files lacking a display name, a size
 * or an index.
 */
using System;
using System.IO;

namespace RolePlaying
{
    public static class Technicals
    {
        public static void GetLevels()
        {
            DirectoryInfo di = new DirectoryInfo("Content/Levels");

            DirectoryInfo[] directories = di.GetDirectories();

            for (int i = 0; i <= (directories.Length - 1); i++)
            {
                var files = directories[i].GetFiles();
                // Folders with any other file count are skipped without an error.
                if (files.Length == 2)
                {
                    Global.Levels.Add(GetLevelInformation(directories[i].Name));
                }
            }
        }

        public static LevelInfo GetLevelInformation(string foldername)
        {
            LevelInfo getLvl = new LevelInfo();
            // -1 marks that no Index line was seen, so the check below can tell it apart from a
            // real index of 0.
            getLvl.lvlIndex = -1;

            // The file is named after its folder, e.g. Content/Levels/forest/forest.ldf.
            string[] attributes = System.IO.File.ReadAllLines("Content/Levels/" + foldername + "/" + foldername +".ldf");

            foreach (string info in attributes)
            {
                string[] splitInfo;
                // Only the text between the first and second colon is used, and keys not listed
                // below are ignored.
                splitInfo = info.Split(':');
                switch(splitInfo[0])
                {
                    case "DisplayName":
                        getLvl.displayString = splitInfo[1];
                        break;
                    case "Width":
                        getLvl.width = Convert.ToInt32(splitInfo[1]);
                        break;
                    case "Height":
                        getLvl.height = Convert.ToInt32(splitInfo[1]);
                        break;
                    case "Index":
                        getLvl.lvlIndex = Convert.ToInt32(splitInfo[1]);
                        break;
                    case "TileCountX":
                        getLvl.tileCountX = Convert.ToInt32(splitInfo[1]);
                        break;
                    case "TileCountY":
                        getLvl.tileCountY = Convert.ToInt32(splitInfo[1]);
                        break;

                }
            }

            getLvl.folderName = foldername;

            // A width or height of 0 counts as missing, as does an absent DisplayName; the tile
            // counts are not checked.
            if(getLvl.displayString == null || getLvl.width == 0 || getLvl.height == 0 || getLvl.lvlIndex == -1)
            {
                throw new Exception("Invalid level information file detected! " + foldername);
            }
            return getLvl;
        }
    }
}
