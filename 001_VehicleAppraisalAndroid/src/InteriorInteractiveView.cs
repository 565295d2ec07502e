/*
 * Lets the user place interior condition markers on a seating image by dragging or tapping.
 * _activeObject carries the selected condition type, and zero means nothing is selected. An
 * accepted drop or tap creates an AppraisalInteriorCondition whose position is stored as a
 * percentage of the frame size, adds it to the shared AppraisalInstance interior list, draws it
 * through AddObject and resets the selection. InteriorConditions has to be assigned before any
 * placement, because it provides the default cost.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using System.Collections.Generic;
using System.Linq;
using VehicleAppraisal.Share;

namespace VehicleAppraisal.Android
{
    public class InteriorInteractiveView : InteractiveView
    {
        public List<VehicleInteriorCondition> InteriorConditions { get; set; }

        protected InteriorInteractiveView(IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {

        }

        public InteriorInteractiveView(Context context) : base(context)
        {

        }

        public InteriorInteractiveView(Context context, IAttributeSet attrs) : base(context, attrs)
        {

        }

        public InteriorInteractiveView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {

        }

        /// <summary>
        /// Acts on Drop and on Ended only. The selection is reset whether or not a condition was
        /// added.
        /// </summary>
        protected override void LayoutImageDrag(object sender, View.DragEventArgs e)
        {
            if (e.Event.Action == global::Android.Views.DragAction.Drop || e.Event.Action == global::Android.Views.DragAction.Ended)
            {

                if (sender is FrameLayout frame)
                {
                    int marginLeft = (int)e.Event.GetX() - _objectWidth / 2;
                    // Drops subtract double the object height from y, while taps subtract half;
                    // with y 500 and height 50, a drop gives 400 and a tap 475.
                    int marginTop = (int)e.Event.GetY() - _objectHeight * 2;

                    // A non-positive margin on either axis rejects the point, leaving the interior
                    // list unchanged.
                    if (marginLeft > 0 && marginTop > 0)
                    {
                        // Converts pixels to frame-relative values; height 800 and marginTop 400
                        // give 400 * 105 / 800 = 52.5, rounded to two places.
                        var xp = Math.Round(marginLeft * 105d / frame.Width, 2);
                        var yp = Math.Round(marginTop * 105d / frame.Height, 2);

                        var condition = GetNewAppraisalInteriorCondition(_activeObject, xp, yp);
                        AppraisalInstance.Instance.InteriorConditionList.Add(condition);
                        AddObject(condition, marginLeft, marginTop);
                    }
                }

                _activeObject = 0;
                UpdateActiveObjectLayout();
            }
        }

        /// <summary>
        /// Creates a condition in new status with a newly generated GUID id. InteriorNoOfSeatsId
        /// must hold a value, since Value on an empty nullable throws.
        /// </summary>
        AppraisalInteriorCondition GetNewAppraisalInteriorCondition(int conditionTypeId, double leftMarginPercent, double topMarginPercent)
        {
            var appraisalInteriorCondition = new AppraisalInteriorCondition()
            {
                Status = (int)AppraisalConditionStatusType.ConditionStatusTypeNew,
                ConditionObjectId = Guid.NewGuid().ToString(),
                NoOfSeatId = AppraisalInstance.Instance.InteriorNoOfSeatsId.Value,
                ConditionTypeId = conditionTypeId,
                MarginLeftPercentage = leftMarginPercent,
                MarginTopPercentage = topMarginPercent
            };

            var appraisalInterior = InteriorConditions.FirstOrDefault(c => c.Id == appraisalInteriorCondition.ConditionTypeId);

            if (appraisalInterior != null)
            {
                // The default cost is copied only when the type exists in InteriorConditions and
                // its cost is above zero; a null DefaultCost fails the comparison.
                if (appraisalInterior.DefaultCost > 0)
                    appraisalInteriorCondition.ConditionValue = (double)appraisalInterior.DefaultCost.Value;
            }

            return appraisalInteriorCondition;
        }

        protected override void LayoutImageTouch(object sender, View.TouchEventArgs e)
        {
            // Places a marker only when the finger lifts and a condition type is selected.
            if (e.Event.Action == global::Android.Views.MotionEventActions.Up && _activeObject != default(int))
            {

                if (sender is FrameLayout frame)
                {
                    int marginLeft = (int)e.Event.GetX() - _objectWidth / 2;
                    int marginTop = (int)e.Event.GetY() - _objectHeight / 2;

                    if (marginLeft > 0 && marginTop > 0)
                    {
                        var xp = Math.Round(marginLeft * 105d / frame.Width, 2);
                        var yp = Math.Round(marginTop * 105d / frame.Height, 2);

                        var condition = GetNewAppraisalInteriorCondition(_activeObject, xp, yp);
                        AppraisalInstance.Instance.InteriorConditionList.Add(condition);
                        AddObject(condition, marginLeft, marginTop);
                    }

                }

                // Resetting the selection limits each chosen type to one placement.
                _activeObject = 0;
                UpdateActiveObjectLayout();
            }
        }
    }
}
