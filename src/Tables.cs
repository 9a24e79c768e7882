/*
 * Loads the game's tab-separated config tables and serves their rows. Each table class fills a
 * cached list on first access, parsing columns by position with the invariant culture. The money
 * values (cost, profit, bonus) stay as strings for callers to parse. Lookups by id and level
 * search the list linearly and return null when no row matches.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace SydaTia.Game
{
    // Reads a tab-separated table from Config/<name>.txt next to the program: a header line, then rows.
    internal static class TDTableReader
    {
        public static List<T> Read<T>(string name, Func<string[], T> parse)
        {
            // The path is built from the running program's base directory, not the working
            // directory. A missing file throws and leaves the table's cache null, so the next
            // access reads again.
            string[] lines = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Config", name + ".txt"));
            List<T> rows = new List<T>();
            // Starts at 1 to skip the header line; empty lines are skipped below.
            for (int i = 1; i < lines.Length; i++)
            {
                if (lines[i].Length > 0)
                {
                    // Cells are split on tabs only, so a cell may contain spaces; the parse
                    // delegate picks columns by index.
                    rows.Add(parse(lines[i].Split('\t')));
                }
            }
            return rows;
        }

        public static float ParseFloat(string value)
        {
            // The invariant culture reads "1.5" the same on machines whose locale uses a comma as
            // the decimal separator.
            return float.Parse(value, CultureInfo.InvariantCulture);
        }

        public static double ParseDouble(string value)
        {
            return double.Parse(value, CultureInfo.InvariantCulture);
        }
    }

    public class TDGrassArea
    {
        public int id;
        public int level;
        public string cost;
        public string grassValue;
        /// <summary>
        /// Seconds a cut crop takes to regrow; UpgradeInfo copies it into m_GrassGrowSpeed.
        /// </summary>
        public float growthTake;
        public string speedShow;
        /// <summary>
        /// Kept as text; UpgradeInfo parses it as a float per second of production.
        /// </summary>
        public string profit;
    }

    public static class TDGrassAreaTable
    {
        private static List<TDGrassArea> m_DataList;

        private static List<TDGrassArea> dataList
        {
            get
            {
                // The first access reads the file, and later accesses reuse the same list.
                if (m_DataList == null)
                {
                    m_DataList = TDTableReader.Read("TDGrassArea", cols => new TDGrassArea
                    {
                        id = int.Parse(cols[0]),
                        level = int.Parse(cols[1]),
                        cost = cols[2],
                        grassValue = cols[3],
                        growthTake = TDTableReader.ParseFloat(cols[4]),
                        speedShow = cols[5],
                        profit = cols[6]
                    });
                }
                return m_DataList;
            }
        }

        // levelRow is the level minus one.
        public static TDGrassArea GetFromWholeDataBy2Index(int id, int levelRow)
        {
            // Rows store 1-based levels, so levelRow 0 finds level 1. A levelRow at or past the
            // max level gives null.
            return dataList.Find(x => x.id == id && x.level == levelRow + 1);
        }

        public static int GetMaxLevel(int id)
        {
            // The max level is a row count, which holds only while levels 1 to n each appear once
            // for the id.
            return dataList.FindAll(x => x.id == id).Count;
        }
    }

    public class TDTrunck
    {
        public int group;
        public int level;
        public string load;
        public double capacity;
        public double speed;
        public string speedShow;
        /// <summary>
        /// The cost paid to reach this row's level; TrunckUpGradePanel reads the row one above the
        /// current level.
        /// </summary>
        public string cost;
    }

    public static class TDTrunckTable
    {
        private static List<TDTrunck> m_DataList;

        private static List<TDTrunck> dataList
        {
            get
            {
                if (m_DataList == null)
                {
                    m_DataList = TDTableReader.Read("TDTrunck", cols => new TDTrunck
                    {
                        group = int.Parse(cols[0]),
                        level = int.Parse(cols[1]),
                        load = cols[2],
                        capacity = TDTableReader.ParseDouble(cols[3]),
                        speed = TDTableReader.ParseDouble(cols[4]),
                        speedShow = cols[5],
                        cost = cols[6]
                    });
                }
                return m_DataList;
            }
        }

        // group 0 is the truck, 1 the sell truck; levelRow is the level minus one.
        public static TDTrunck GetFromWholeDataBy2Index(int group, int levelRow)
        {
            // For example, group 1 with levelRow 2 finds the sell truck's level-3 row.
            return dataList.Find(x => x.group == group && x.level == levelRow + 1);
        }

        public static int GetMaxLevel(int group)
        {
            return dataList.FindAll(x => x.group == group).Count;
        }
    }

    public class TDLevel
    {
        public int level;
        /// <summary>
        /// levelBonus is the gold paid when a level is left, as text for BigInteger; exp is what
        /// that level needs.
        /// </summary>
        public string levelBonus;
        public string grassProfit;
        public double exp;
    }

    public static class TDLevelTable
    {
        private static List<TDLevel> m_DataList;

        private static List<TDLevel> dataList
        {
            get
            {
                if (m_DataList == null)
                {
                    m_DataList = TDTableReader.Read("TDLevel", cols => new TDLevel
                    {
                        level = int.Parse(cols[0]),
                        levelBonus = cols[1],
                        grassProfit = cols[2],
                        exp = TDTableReader.ParseDouble(cols[3])
                    });
                }
                return m_DataList;
            }
        }

        /// <summary>
        /// Row count, which PlayerInfo.AddLevel treats as the top level.
        /// </summary>
        public static int count
        {
            get { return dataList.Count; }
        }

        public static TDLevel GetData(int index)
        {
            // A plain list index, so row order in the file decides the result, not the level
            // column; an index out of range throws.
            return dataList[index];
        }
    }

    public class TDUpgradeItem
    {
        public int id;
        public string key;
        public int unlockLevel;
        public string buttonUpdater;
        /// <summary>
        /// Seeds UpgradeInfo.m_ADTimes, the rewarded ads needed to unlock the area.
        /// </summary>
        public int adTimes;
    }

    public static class TDUpgradeItemTable
    {
        private static List<TDUpgradeItem> m_DataList;

        private static List<TDUpgradeItem> dataList
        {
            get
            {
                if (m_DataList == null)
                {
                    m_DataList = TDTableReader.Read("TDUpgradeItem", cols => new TDUpgradeItem
                    {
                        id = int.Parse(cols[0]),
                        key = cols[1],
                        unlockLevel = int.Parse(cols[2]),
                        buttonUpdater = cols[3],
                        adTimes = int.Parse(cols[4])
                    });
                }
                return m_DataList;
            }
        }

        public static TDUpgradeItem GetData(int index)
        {
            // Indexed by row order, which UpgradeInfo and UpgradeHandlerMgr treat as the area id.
            return dataList[index];
        }
    }
}
