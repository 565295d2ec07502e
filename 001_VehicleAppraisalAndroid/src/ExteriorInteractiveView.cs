/*
 * Lets the user place exterior condition markers on a vehicle image by dragging or tapping.
 * _activeObject holds the chosen condition type, with zero meaning none. Each accepted drop or tap
 * builds an AppraisalExteriorCondition with its position kept as a percentage of the frame size,
 * appends it to the shared AppraisalInstance list, draws it with AddObject and then clears the
 * active type. ExteriorConditions must be set before placing, as it supplies the default cost.
 */
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using System;
using System.Collections.Generic;
using System.Linq;
using VehicleAppraisal.Share;

namespace VehicleAppraisal.Android
{
    public class ExteriorInteractiveView : InteractiveView
    {
        public List<VehicleExteriorCondition> ExteriorConditions { get; set; }

        protected ExteriorInteractiveView(IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public ExteriorInteractiveView(Context context) : base(context)
        {
        }

        public ExteriorInteractiveView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public ExteriorInteractiveView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
        }

        /// <summary>
        /// Handles both Drop and Ended; other drag actions leave all state untouched. The active
        /// type is cleared even when the point is rejected.
        /// </summary>
        protected override void LayoutImageDrag(object sender, View.DragEventArgs e)
        {
            if (e.Event.Action == global::Android.Views.DragAction.Drop || e.Event.Action == global::Android.Views.DragAction.Ended)
            {

                if (sender is FrameLayout frame)
                {
                    int marginLeft = (int)e.Event.GetX() - _objectWidth / 2;
                    // The top offset here is twice the object height, but half of it for taps;
                    // with y 300 and height 40, a drop gives 220 and a tap 280.
                    int marginTop = (int)e.Event.GetY() - _objectHeight * 2;

                    // Points whose marker corner would fall at or past the frame's left or top
                    // edge are discarded, and no condition is added.
                    if (marginLeft > 0 && marginTop > 0)
                    {
                        // Keeps the position relative to the frame; width 1000 and marginLeft 500
                        // give 500 * 105 / 1000 = 52.5, rounded to two decimals.
                        var xp = Math.Round(marginLeft * 105d / frame.Width, 2);
                        var yp = Math.Round(marginTop * 105d / frame.Height, 2);

                        var condition = GetNewAppraisalExteriorCondition(_activeObject, xp, yp);
                        AppraisalInstance.Instance.ExteriorConditionList.Add(condition);
                        AddObject(condition, marginLeft, marginTop);
                    }
                }

                _activeObject = 0;
                UpdateActiveObjectLayout();
            }
        }

        /// <summary>
        /// Builds a new-status condition with a fresh GUID as its object id. ExteriorBodyStyleId
        /// must have a value, because reading Value of an empty nullable throws.
        /// </summary>
        AppraisalExteriorCondition GetNewAppraisalExteriorCondition(int conditionTypeId, double leftMarginPercent, double topMarginPercent)
        {
            var appraisalExteriorCondition = new AppraisalExteriorCondition()
            {
                Status = (int)AppraisalConditionStatusType.ConditionStatusTypeNew,
                ConditionObjectId = Guid.NewGuid().ToString(),
                BodyStyleId = AppraisalInstance.Instance.ExteriorBodyStyleId.Value,
                ConditionTypeId = conditionTypeId,
                MarginLeftPercentage = leftMarginPercent,
                MarginTopPercentage = topMarginPercent
            };

            var conditionValue = ExteriorConditions.FirstOrDefault(c => c.Id == appraisalExteriorCondition.ConditionTypeId);
            if (conditionValue != null)
            {
                // ConditionValue is set only for a matching type with a positive DefaultCost; a
                // null cost compares false, so the value stays unset.
                if (conditionValue.DefaultCost > 0)
                    appraisalExteriorCondition.ConditionValue = (double)conditionValue.DefaultCost.Value;
            }

            return appraisalExteriorCondition;
        }

        protected override void LayoutImageTouch(object sender, View.TouchEventArgs e)
        {
            // Only a finger lift with a condition type chosen places a marker; other touch actions
            // pass through unchanged.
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

                        var condition = GetNewAppraisalExteriorCondition(_activeObject, xp, yp);
                        AppraisalInstance.Instance.ExteriorConditionList.Add(condition);
                        AddObject(condition, marginLeft, marginTop);
                    }
                }

                // Clearing the type means each choice of condition places a single marker.
                _activeObject = 0;
                UpdateActiveObjectLayout();
            }

        }
    }
}
