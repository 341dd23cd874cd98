/*
 * Holds one preset tower layout parsed from two arrays of XML rows: a colour grid and a
 * container-type grid, each ten floors by three lines. Row 0 of color gives the container mode
 * (Line0) and the colour mode (Line1). Rows 1 to MAX_CONTAINER_FLOOR hold the floors under child
 * elements Line0 to Line2. Collect tests whether the layout belongs to a mode pair, and Color and
 * Box read one cell with the floor order reversed.
 */
using System;
using UnityEngine;
using System.Xml;

namespace Quadavik.XmlData
{
    public struct TowerMini
    {
        CONTAINERMODE containerMode;
        COLORMODE colorMode;
        ColorType[,] colors;
        Quadavik.Game.ContainerType[,] boxs;

        public TowerMini(XmlNode[] color, XmlNode[] box)
        {
            colors = new ColorType[10, 3];
            boxs = new Quadavik.Game.ContainerType[10, 3];
            int maxFloor = SystemValues.MAX_CONTAINER_FLOOR;
            int maxLine = SystemValues.MAX_CONTAINER_LINE;

            containerMode = (CONTAINERMODE)Enum.Parse(typeof(CONTAINERMODE), color[0]["Line0"].InnerText);
            colorMode = (COLORMODE)Enum.Parse(typeof(COLORMODE), color[0]["Line1"].InnerText);

            string LineKey = "Line";
            for (int i = 0; i < maxFloor; i++)
            {
                for (int j = 0; j < maxLine; j++)
                {
                    // Enum.Parse throws on text that names no member, so one bad cell stops the
                    // whole layout from being built; row 0 of box is never read.
                    colors[i, j] = (ColorType)Enum.Parse(typeof(ColorType), color[i + 1][string.Format("{0}{1}", LineKey, j)].InnerText);
                    boxs[i, j] = (Quadavik.Game.ContainerType)Enum.Parse(typeof(Quadavik.Game.ContainerType), box[i + 1][string.Format("{0}{1}", LineKey, j)].InnerText);
                }
            }
        }
        public bool Collect(CONTAINERMODE type, COLORMODE color)
        {
            return containerMode.Equals(type) && colorMode.Equals(color);
        }
        public ColorType Color(int floor, int line)
        {
            ColorType color = ColorType.Red;
            int maxFloor = SystemValues.MAX_CONTAINER_FLOOR - 1;

            // Example: floor 0 reads row 9 and floor 9 reads row 0. A floor above 9 logs a warning
            // and returns the Red default.
            if (floor > maxFloor)
            {
                Debug.LogWarning("Floor" + floor + " is bigger than max floor");
            }
            else
            {
                //최대치인 9층을 0으로 바꾸기 위해서 계산식사용
                color = colors[maxFloor - floor, line];
            }

            return color;
        }
        public Quadavik.Game.ContainerType Box(int floor, int line)
        {
            Quadavik.Game.ContainerType box = Quadavik.Game.ContainerType.Normal;
            int maxFloor = SystemValues.MAX_CONTAINER_FLOOR - 1;

            // Uses the same reversal as Color; a floor above 9 returns the Normal default.
            if (floor > maxFloor)
            {
                Debug.LogWarning("Floor" + floor + " is bigger than max floor");
            }
            else
            {
                //최대치인 9층을 0으로 바꾸기 위해서 계산식사용
                box = boxs[maxFloor - floor, line];
            }

            return box;
        }
    }
}
