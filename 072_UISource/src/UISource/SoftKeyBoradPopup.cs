/*
 * Provides one shared popup that hosts the SoftKeyBorad control and shows it near an input
 * element. Static Open, Close and Dispose act on that popup under lockObj, and Open does nothing
 * unless SoftKeyBoradManager enables soft keyboard input. Open places the popup under its target,
 * above it when there is no room below, or over the target when neither fits. The left mouse
 * button drags the popup, with its vertical position kept above the bottom of the screen.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Obledex.Phoenix.UI.Interactions;

namespace UISource
{
    public class SoftKeyBoradPopup:Popup
    {
        /// <summary>
        /// This backs the lazily created shared popup; Dispose clears it so that the next Instance
        /// read builds a new one.
        /// </summary>
        private static SoftKeyBoradPopup InstanceLock = null;
        private static readonly object lockObj = new object();
        /// <summary>
        /// The default keyboard type is NUM.
        /// </summary>
        public static readonly DependencyProperty TypeProperty = DependencyProperty.Register("Type", typeof(KeyBoardType), typeof(SoftKeyBoradPopup), new PropertyMetadata(KeyBoardType.NUM));
        bool isDragMoving;
        Point oldPos;
        /// <summary>
        /// This is the lowest top position allowed while dragging, recomputed at each mouse-down.
        /// </summary>
        double maxVertialPos;

        public KeyBoardType Type
        {
            get { return (KeyBoardType)GetValue(TypeProperty); }
            set { SetValue(TypeProperty, value); }
        }

        public SoftKeyBoradPopup()
        {
            // The child is created before the designer check, so it exists in both modes; window
            // settings and drag handlers are attached only at run time.
            Child = new SoftKeyBorad();
            if (UIFrames.IsInDesignerMode)
                return;
            // StaysOpen keeps the popup open when the user clicks elsewhere, so only Close or
            // Dispose hide it.
            StaysOpen = true;
            AllowsTransparency = true;
            // The height is copied from the child so that placement checks can use this popup's
            // Height.
            Height = (Child as UserControl).Height;
            MouseLeftButtonDown += SoftKeyBoradPopup_MouseLeftButtonDown;
            MouseLeftButtonUp += SoftKeyBoradPopup_MouseLeftButtonUp;
            MouseMove += SoftKeyBoradPopup_MouseMove;
        }

        public static void Dispose()
        {
            lock (lockObj)
            {
                if (InstanceLock == null)
                    return;
                // Dispose hides the popup and also drops the reference, unlike Close, which only
                // hides it.
                InstanceLock.IsOpen = false;
                InstanceLock = null;
            }
        }

        public static void Close()
        {
            lock (lockObj)
            {
                if (InstanceLock == null)
                    return;
                InstanceLock.IsOpen = false;
            }
        }

        public static void Open(FrameworkElement placementTarget, KeyBoardType type)
        {
            if (!SoftKeyBoradManager.Instance.UseSoftKeyBoradInput)
                return;
            lock (lockObj)
            {
                if (Instance == null)
                    return;
                // Placement is recomputed only for a new target, so reopening for the same or a
                // null target keeps the earlier placement and any drag offsets.
                if (placementTarget != null && Instance.PlacementTarget != placementTarget)
                {
                    // A target not connected to a presentation source is skipped, because
                    // PointToScreen throws for such an element.
                    if (PresentationSource.FromVisual(placementTarget) == null)
                        return;
                    if (Instance.ScreenEdgeObscuresPopup(placementTarget))
                    {
                        Instance.Placement = PlacementMode.Absolute;
                        Instance.PlacementTarget = null;
                        // With absolute placement, VerticalOffset is a screen Y value; for
                        // example, a target bottom at 700 and a popup height of 300 put the popup
                        // top at 400, covering the target.
                        Instance.VerticalOffset = placementTarget.PointToScreen(new Point(0, placementTarget.ActualHeight)).Y - Instance.Height;
                    }
                    else
                    {
                        Instance.PlacementTarget = placementTarget;
                        Instance.Placement = PlacementMode.Bottom;
                        Instance.AutoPlacementTargetOffset();
                    }
                }
                Instance.Type = type;
                Instance.IsOpen = true;
            }
        }

        bool ScreenEdgeObscuresPopup(FrameworkElement placementTarget)
        {
            double y1 = placementTarget.PointToScreen(new Point(0, 0)).Y;
            double y2 = placementTarget.PointToScreen(new Point(0, placementTarget.ActualHeight)).Y;
            // This is true only when there is less room above the target top than the popup height
            // and the popup would also pass the primary screen bottom if placed below. For
            // example, a height of 300 and a target spanning 250 to 280 on a 768 screen gives
            // false, so below fits.
            return y1 < Height && (y2 + Height > SystemParameters.PrimaryScreenHeight);
        }

        public void AutoPlacementTargetOffset()
        {
            if (PlacementTarget is FrameworkElement && Child is FrameworkElement)
            {
                VerticalOffset = 0;
                HorizontalOffset = 0;
                FrameworkElement fe = (FrameworkElement)PlacementTarget;
                double targetH = fe.ActualHeight;
                double targetTop = fe.PointToScreen(new Point(0, 0)).Y;
                double h = ((FrameworkElement)Child).Height;
                // The check starts from the target top; for example, with a top at 600, a target
                // height of 30 and a popup height of 300 on a 768 screen, 900 > 768 gives an
                // offset of -330, which moves the popup from 630 up to 300 so that it ends at the
                // target top.
                if (targetTop + h > SystemParameters.PrimaryScreenHeight)
                {
                    VerticalOffset = (h + targetH) * (-1);
                }
            }
        }

        public static SoftKeyBoradPopup Instance
        {
            get
            {
                // The check outside the lock skips locking once the popup exists, and the second
                // check inside it stops two threads from each creating one.
                if (InstanceLock == null)
                {
                    lock (lockObj)
                    {
                        if (InstanceLock == null)
                            InstanceLock = new SoftKeyBoradPopup();
                    }
                }
                return InstanceLock;
            }
        }

        void SoftKeyBoradPopup_MouseMove(object sender, MouseEventArgs e)
        {
            if (!IsOpen || !isDragMoving)
                return;
            // Positions relative to the child shift as the popup moves, so screen coordinates are
            // used to get the true pointer movement.
            Point p = e.GetPosition(Child);
            Point screenP = Child.PointToScreen(p);
            Vector v = screenP - oldPos;
            oldPos = screenP;
            FrameworkElement fe = PlacementTarget as FrameworkElement;
            double targetH = 0, targetTop = 0;
            if (fe != null)
            {
                targetH = fe.ActualHeight;
                targetTop = fe.PointToScreen(new Point(0, 0)).Y;
            }
            double curOffset = VerticalOffset + v.Y;
            // Offset plus target height and top gives the popup's screen top under Bottom
            // placement, which is clamped to maxVertialPos. With no target, both terms are 0 and
            // the offset itself is clamped.
            VerticalOffset = curOffset + targetH + targetTop > maxVertialPos ? maxVertialPos - targetH - targetTop : curOffset;
            // Horizontal movement is not limited.
            HorizontalOffset += v.X;
        }

        void SoftKeyBoradPopup_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (!IsOpen)
                return;
            isDragMoving = false;
            // Capture taken at mouse-down is released so that other elements receive mouse input
            // again.
            Child.ReleaseMouseCapture();
        }

        void SoftKeyBoradPopup_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (!IsOpen)
                return;
            // The limit is screen height minus popup height minus a 20-pixel margin; for example,
            // 768 - 300 - 20 gives 448.
            maxVertialPos = SystemParameters.PrimaryScreenHeight - Height - 20d;
            isDragMoving = true;
            oldPos = Child.PointToScreen(e.GetPosition(Child));
            // Capturing the mouse keeps move events going to the child even when a fast drag
            // leaves the popup.
            Child.CaptureMouse();
        }
    }
}
