/*
 * Shows a text field that opens a modal list popup anchored to the control. Choosing a row writes
 * that row's title into the field and raises ItemClick with the row's position and item.
 * SetAdapter builds the popup rows in DataSource order, so a popup position indexes straight into
 * DataSource. The field's text is the only record of the current choice: SelectedItemPosition
 * recovers it by matching titles, and SetSelected replays a popup click.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using VehicleAppraisal.Share;

namespace VehicleAppraisal.Android
{
    public class DropDownField : RelativeLayout
    {
        public event EventHandler<DropDownItemClickEventArgs> ItemClick;

        protected DropDownField(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public DropDownField(Context context) : base(context)
        {
            IntializeDropDownField(context);
        }

        public DropDownField(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            IntializeDropDownField(context);
        }

        public DropDownField(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            IntializeDropDownField(context);
        }

        /// <summary>
        /// Inflates the layout into this view and wires the input's click to toggle the popup. The
        /// popup is anchored to the whole control and is modal, so while open it receives touch and
        /// key input.
        /// </summary>
        protected virtual void IntializeDropDownField(Context context)
        {
            Inflate(context, Resource.Layout.component_dropdown_field, this);
            _vBackground = FindViewById(Resource.Id.background);
            _etInput = FindViewById<EditText>(Resource.Id.tvInput);
            _etInput.Typeface = FontUtil.LoadFont(context, 3);
            _etInput.TextSize = 14;
            _etInput.Click += _etInput_Click;

            //Popup window
            _popupWindow = new ListPopupWindow(context)
            {
                AnchorView = this,
                Modal = true,
            };
            _popupWindow.ItemClick += _popupWindow_ItemClick;
        }

        /// <summary>
        /// A null or empty list still replaces DataSource, and the popup is then left with no
        /// items.
        /// </summary>
        public void SetAdapter(List<IDropDownItem> dataSource)
        {
            // Titles are copied into a string list in the same order, so popup row c is
            // DataSource[c]. Later title changes on the items are not shown until SetAdapter runs
            // again.
            DataSource = dataSource;
            if (DataSource != null && DataSource.Count > 0)
            {
                var displayList = new List<string>();
                foreach (var item in DataSource)
                {
                    displayList.Add(item.GetDropDownTitle());
                }

                var adapter = new ArrayAdapter<string>(Context, Resource.Layout.listview_general_item, Resource.Id.tvListItemText, displayList);
                _popupWindow.SetAdapter(adapter);

            }
            else
            {
                _popupWindow.SetAdapter(new ArrayAdapter<string>(Context, Resource.Layout.listview_general_item, Resource.Id.tvListItemText, new List<string>()));
            }
        }

        public List<IDropDownItem> DataSource { get; private set; }

        public string Hint
        {
            set
            {
                if (_etInput != null)
                {
                    _etInput.Hint = value;
                }
            }
        }
        
        private string Text
        {
            get => _etInput?.Text ?? "";

            // Writing the text also clears any error on the input, so a selection removes an
            // earlier validation message.
            set
            {
                if (_etInput != null)
                {
                    _etInput.Text = value;
                }
                Error = null;
            }
        }

        public string Error
        {
            get => _etInput?.Error ?? "";

            set
            {
                if (_etInput != null)
                {
                    _etInput.Error = value;
                }
            }
        }

        public float TextSize
        {
            set
            {
                if (_etInput != null)
                {
                    _etInput.TextSize = value;
                }
            }
        }

        public override bool Enabled
        {
            get => base.Enabled;
            set
            {
                base.Enabled = value;
                // Disabling swaps the background to the bg_inclusion_form_field_error drawable,
                // and enabling restores the normal one.
                _vBackground.SetBackgroundResource(value ? Resource.Drawable.bg_inclusion_form_field : Resource.Drawable.bg_inclusion_form_field_error);
                _etInput.Enabled = value;
            }
        }

        /// <summary>
        /// Finds the first DataSource entry whose title equals the given item's title, using an
        /// exact, case-sensitive match. It then replays a popup click at that index, so ItemClick
        /// fires with a null sender. If no title matches, nothing changes.
        /// </summary>
        public void SetSelected(IDropDownItem item)
        {
            if (DataSource != null && DataSource.Count > 0)
            {
                for (var c = 0; c < DataSource.Count; c++)
                {
                    if (DataSource[c].GetDropDownTitle() == item.GetDropDownTitle())
                    {
                        var eventArgs = new AdapterView.ItemClickEventArgs(null, null, c, 0);
                        _popupWindow_ItemClick(null, eventArgs);
                        return;
                    }
                }
            }
        }

        public int SelectedItemPosition
        {
            get
            {
                if (DataSource != null && DataSource.Count > 0)
                {
                    // Matching ignores case: with titles Auto and Manual and the text manual, the
                    // result is 1. Text that matches no title gives -1, as does an empty
                    // DataSource.
                    var result = DataSource.FindIndex(obj => obj.GetDropDownTitle().ToUpper() == Text.ToUpper());
                    return result;
                }
                return -1;
            }
            set
            {
                // Out-of-range values are ignored. Unlike SetSelected, this only sets the text and
                // raises no ItemClick.
                if (DataSource != null && DataSource.Count > 0 && value >= 0 && value <= DataSource.Count - 1)
                {
                    Text = DataSource[value].GetDropDownTitle();
                }
            }
        }

        public int ContentWidth
        {
            get => _popupWindow.Width;
            set => _popupWindow?.SetContentWidth(value);
        }
        private void _etInput_Click(object sender, EventArgs e)
        {
            // A click while the popup is open and the control is enabled closes the popup; any
            // other click opens it.
            if (Enabled && _popupWindow.IsShowing)
            {
                _popupWindow.Dismiss();
                return;
            }
            _popupWindow.Show();
        }

        private void _popupWindow_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // The position indexes DataSource directly, which relies on SetAdapter having built
            // the popup rows from it.
            _popupWindow.Dismiss();
            Text = DataSource[e.Position].GetDropDownTitle();
            ItemClick?.Invoke(sender, new DropDownItemClickEventArgs
            {
                Position = e.Position,
                Item = DataSource[e.Position]
            });
        }

        private View _vBackground;
        private EditText _etInput;
        private ListPopupWindow _popupWindow;
    }
}
