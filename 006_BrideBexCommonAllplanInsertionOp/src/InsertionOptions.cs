/*
 * Keeps two linked reference-point choices for inserting an object, a front point and a side
 * point, each stored as an int on a 3×3 grid where (n − 1) / 3 gives the row and (n − 1) % 3 the
 * column. A front point is accepted only if one of the three sets from SetAllValidPoints holds it.
 * A side point is accepted only if the set for its column holds the current front point and both
 * share a row. Each accepted front change re-fits the side point, and GetInsertionOffset turns
 * both choices into a translation over a bounding box.
 */
using AllplanWpfControls.AllplanRefPointButton;
using NemAll_DialogFramework;
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: TranslationRoot("BrideBex.Common.Allplan.InsertionOptions")]
namespace BrideBex.Common.Allplan.InsertionOptions
{
    public class InsertionOptions : INotifyPropertyChanged
    {
        // Front buttons
        private RefPoint_Type frontDropButtonType = RefPoint_Type.None;
        /// <summary>
        /// Keyed by side column 0–2, each set lists the front points that column allows. All start
        /// empty, so every front or side assignment is rejected until SetAllValidPoints supplies
        /// points.
        /// </summary>
        private Dictionary<int, HashSet<int>> allValidFrontPoints = new Dictionary<int, HashSet<int>>()
        {
            { 0, new HashSet<int>()},
            { 1, new HashSet<int>()},
            { 2, new HashSet<int>()},
        };
        /// <summary>
        /// These initial front and side values are written straight to the fields and bypass the
        /// checks the setters apply.
        /// </summary>
        private int frontDropPoint = (int)RefPoint_Position.CenterBottom;
        public RefPoint_Type FrontDropButtonType
        {
            get => frontDropButtonType;
            set
            {
                if (frontDropButtonType == value) return;
                frontDropButtonType = value;
                // Listeners get PropertyChanged for this name twice, once from the cached args and
                // once from NotifyProperty, which also fires InsertionOptionsChangedAction.
                RaisePropertyChanged(PropertyChangedArgs.FrontDropButtonType);
                NotifyProperty();
            }
        }
        public void SetAllValidPoints(Dictionary<int, HashSet<int>> points)
        {
            // A dictionary missing any of the keys 0, 1 or 2 is ignored, because the setters index
            // all three keys directly. The caller's dictionary itself is kept, so later edits to
            // it change what is valid.
            if (!(
                points.ContainsKey(0) &&
                points.ContainsKey(1) &&
                points.ContainsKey(2))) return;
            allValidFrontPoints = points;
            // Sets each listed point as the front point in turn and re-fits the side point to it.
            // The front point ends on the last point enumerated, with whatever side point
            // FindAvailableSidePoint found for it.
            foreach (KeyValuePair<int, HashSet<int>> sideColumn in allValidFrontPoints)
            {
                foreach (int frontPoint in sideColumn.Value)
                {
                    FrontDropPointInt = frontPoint;
                    SideDropPointInt = FindAvailableSidePoint(SideDropPointInt);
                }
            }
            NotifyProperty("FrontDropPoint");
            NotifyProperty("SideDropPoint");

        }
        public RefPoint_Position FrontDropPoint
        {
            get => (RefPoint_Position)frontDropPoint;
            set
            {
                if (FrontDropPoint == value) return;
                FrontDropPointInt = (int)value;
                // This runs even when FrontDropPointInt rejected the value, so bound controls
                // re-read the unchanged front point.
                NotifyProperty("FrontDropPoint");
                RaisePropertyChanged(PropertyChangedArgs.FrontDropPoint);
            }
        }
        public int FrontDropPointInt
        {
            get => frontDropPoint;
            set
            {
                if (frontDropPoint == value) return;
                if (
                    allValidFrontPoints[0].Contains(value) ||
                    allValidFrontPoints[1].Contains(value) ||
                    allValidFrontPoints[2].Contains(value))
                {
                    frontDropPoint = value;
                    RaisePropertyChanged(PropertyChangedArgs.FrontDropPoint);
                    RaisePropertyChanged(PropertyChangedArgs.FrontDropPointInt);
                    NotifyProperty("FrontDropPointInt");
                    // A new front point can leave the side point in another row, or in a column
                    // that no longer allows it, so the side point is moved to a valid one.
                    if (SideDropPointInt != FindAvailableSidePoint(SideDropPointInt)){
                        SideDropPointInt = FindAvailableSidePoint(SideDropPointInt);
                    }
                }
            }
        }
		// side buttons
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private RefPoint_Type sideDropButtonType = RefPoint_Type.None;
        private int sideDropPoint = (int)RefPoint_Position.RightBottom;
		public RefPoint_Type SideDropButtonType
		{
			get => sideDropButtonType;
			set
			{
				if (sideDropButtonType == value) return;
				// Unlike the front button type, this setter raises only PropertyChanged and never
				// invokes InsertionOptionsChangedAction.
				sideDropButtonType = value;
				RaisePropertyChanged(PropertyChangedArgs.SideDropButtonType);
			}
		}
		public RefPoint_Position SideDropPoint
		{
			get => (RefPoint_Position)sideDropPoint;
			set
			{
				if (SideDropPoint == value) return;
				SideDropPointInt = (int)value;
				RaisePropertyChanged(PropertyChangedArgs.SideDropPoint);
			}
		}
        public int SideDropPointInt
        {
            get => sideDropPoint;
            set
            {
                if (sideDropPoint == value) return;
                if (SidePointValid(value))
                {
                    sideDropPoint = value;
                    RaisePropertyChanged(PropertyChangedArgs.SideDropPoint);
                    RaisePropertyChanged(PropertyChangedArgs.SideDropPointInt);
                    NotifyProperty("SideDropPoint");
                }
            }
        }
        /// <summary>
        /// Returns value if it is valid. Otherwise it tries the same column three and six places up
        /// and down, then the first valid point from 1 to 9, and finally returns value unchanged.
        /// With front 5 and side 2 it tries 5, −1, 8 and −4 in that order, and returns 5 if column
        /// 1's set holds 5.
        /// </summary>
        private int FindAvailableSidePoint(int value)
        {
            if (SidePointValid(value))
                return value;

            for (int i = 3; i < 9; i += 3)
            {
                if (SidePointValid(value + i))
                    return value + i;
                if (SidePointValid(value - i))
                    return value - i;
            }

            for (int i = 1; i < 10; i++)
            {
                if (SidePointValid(i))
                    return i;
            }

            return value;

        }
        private bool SidePointValid(int value)
        {
            if (value < 0) return false;
            // For positive values the key (value + 2) % 3 equals the column (value − 1) % 3, so 4
            // maps to key 0 and 6 to key 2.
            return allValidFrontPoints[(value + 2) % 3].Contains(FrontDropPointInt) && GetRowIndex(FrontDropPointInt) == GetRowIndex(value);
        }
        private int GetRowIndex(int idx)
        {
            return (idx - 1) / 3;

        }
        /// <summary>
        /// Expects bb as [min, max], each holding x, y, z; any other shape yields (0, 0, 0). Front
        /// row 0 takes max z, row 1 the midpoint and row 2 min z. The front column picks y and the
        /// side column picks x, each from min through midpoint to max. With min (0,0,0), max
        /// (2,4,6), front 5 and side 6 the result is (2, 2, 3).
        /// </summary>
        public List<double> GetInsertionOffset(List<List<double>> bb)
        {
            List<double> translateVector = new List<double>() { 0, 0, 0 };

            if (bb.Count != 2) return translateVector;
            List<double> min = bb[0];
            List<double> max = bb[1];
            if (min.Count != 3 || max.Count != 3) return translateVector;

            double minx = min[0];
            double miny = min[1];
            double minz = min[2];

            double maxx = max[0];
            double maxy = max[1];
            double maxz = max[2];

            int row = GetRowIndex(FrontDropPointInt);
            int col = (FrontDropPointInt - 1) % 3;
            int xCol = (SideDropPointInt - 1) % 3;



            if (row == 0)
            {
                translateVector[2] = maxz;
            }
            else if (row == 1)
            {
                translateVector[2] = (minz + maxz) / 2;
            }
            else if (row == 2)
            {
                translateVector[2] = minz;
            }

            if (col == 0)
            {
                translateVector[1] = miny;
            }
            else if (col == 1)
            {
                translateVector[1] = (miny + maxy) / 2;
            }
            else if (col == 2)
            {
                translateVector[1] = maxy;
            }


            if (xCol == 0)
            {
                translateVector[0] = minx;
            }
            else if (xCol == 1)
            {
                translateVector[0] = (minx + maxx) / 2;
            }
            else if (xCol == 2)
            {
                translateVector[0] = maxx;
            }
            return translateVector;


        }
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Besides PropertyChanged this fires InsertionOptionsChangedAction, whereas
        /// RaisePropertyChanged below only raises PropertyChanged with a cached args instance.
        /// </summary>
        private void NotifyProperty([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            InsertionOptionsChangedAction?.Invoke();
        }

        public event Action InsertionOptionsChangedAction;

        protected void RaisePropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            PropertyChanged?.Invoke(this, eventArgs);
        }

    }
}
