/*
 * Holds an editable set of curve points with a chosen fitting method and the current selection.
 * Replacing the whole point collection or changing the fit method raises RepaintCurveHandler so
 * listeners can redraw. Choosing a point finds its position in the list and publishes that index
 * through change notification.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace UISource
{
    public class SampleData : NotifyPropertyChangedIMPL
    {
        /// <summary>
        /// Starts at (-1, -1) before any point is chosen, while selectedIndex starts at 0.
        /// </summary>
        private Point selectedPoint = new Point(-1, -1);
        private ObservableCollection<Point> pointList;
        private FitMethod fitMethod = FitMethod.Linear;
        private int selectedIndex;

        /// <summary>
        /// Raised with no arguments, and only when PointList is replaced or FitMethod is set, not
        /// when items inside the collection change.
        /// </summary>
        public event Action RepaintCurveHandler;

        /// <summary>
        /// Defaults to Smooth, unlike the field default of Linear that the parameterless
        /// constructor keeps along with a null PointList.
        /// </summary>
        public SampleData(List<Point> points, FitMethod fitMethod = FitMethod.Smooth)
        {
            // The points are copied into a new collection, so later edits here leave the caller's
            // list unchanged.
            PointList = new ObservableCollection<Point>(points);
            FitMethod = fitMethod;
        }

        public SampleData()
        {

        }

        public ObservableCollection<Point> PointList
        {
            get { return pointList; }
            set
            {
                pointList = value;
                NotifyChanged(() => PointList);
                RepaintCurveHandler?.Invoke();
            }
        }

        public Point SelectedPoint
        {
            get { return selectedPoint; }
            set
            {
                selectedPoint = value;
                // Matching uses Point value equality on X and Y, so the first equal point wins and
                // a missing point gives -1; selecting (100,100) in [(0,50),(100,100)] gives 1.
                SelectedIndex = PointList.ToList().FindIndex(t => { return t.Equals(value); });
            }
        }

        public FitMethod FitMethod
        {
            get { return fitMethod; }
            set
            {
                fitMethod = value;
                RepaintCurveHandler?.Invoke();
            }
        }

        public int SelectedIndex
        {
            get { return selectedIndex; }
            set
            {
                selectedIndex = value;
                NotifyChanged(() => SelectedIndex);
            }
        }
    }
}
