/*
 * Maps a line code such as "R5" or "L12" to a hex colour string. Each code has one constant, and
 * ColorFor picks among them with a switch.
 */
using System;

namespace ZALLAFEN.Intranet.App.BL.Constant.Relator
{
    public class LiniaColor
    {
        public const string OE = "#fe9934";
        public const string R5 = "#00898b";
        public const string R6 = "#878787";
        public const string S1 = "#ff6600";
        public const string S2 = "#70bc1f";
        public const string S4 = "#916200";
        public const string S5 = "#5687bf";
        public const string S8 = "#3ab8db";
        public const string S33 = "#e85cac";
        public const string S55 = "#5687bf";
        public const string L6 = "#6773b6";
        public const string L7 = "#a81900";
        public const string L8 = "#e85cac";
        public const string L12 = "#b6b3e1";

        /// <summary>
        /// Matching is exact and case-sensitive: "S1" gives "#ff6600", but "s1" or " S1" fall to
        /// the default. Codes can share a colour: S5 and S55 both give "#5687bf", and S33 and L8
        /// both give "#e85cac".
        /// </summary>
        public static string ColorFor(string linia)
        {
            switch (linia)
            {
                case "OE": return LiniaColor.OE;
                case "R5": return LiniaColor.R5;
                case "R6": return LiniaColor.R6;
                case "S1": return LiniaColor.S1;
                case "S2": return LiniaColor.S2;
                case "S4": return LiniaColor.S4;
                case "S5": return LiniaColor.S5;
                case "S8": return LiniaColor.S8;
                case "S33": return LiniaColor.S33;
                case "S55": return LiniaColor.S55;
                case "L6": return LiniaColor.L6;
                case "L7": return LiniaColor.L7;
                case "L8": return LiniaColor.L8;
                case "L12": return LiniaColor.L12;
                // Unknown codes and null both land here, since a string switch sends null to
                // default.
                default: return String.Empty;
            }
        }
    }
}
