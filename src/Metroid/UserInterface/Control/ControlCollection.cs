/*
 * A control list that tracks keyboard-style selection over only its selectable members. The
 * selection lives in each control's own IsSelected flag, and Select, SelectNext and SelectPrev
 * clear every selectable control before setting one, so at most one stays selected. Next and
 * previous wrap around at the ends, in list order. IndexOfSelected returns a position in the full
 * list, so callers can index this collection with it directly.
 */
using System.Collections.Generic;
using System.Linq;

namespace UserInterface.Control
{
    public class ControlCollection: List<IControl>
    {
        public void UnselectAll()
        {
            var selectable = GetSelectable();
            foreach(var control in selectable)
            {
                control.IsSelected = false;
            }
        }

        /// <summary>
        /// Builds a new filtered list in collection order each time; controls that are not
        /// selectable are skipped whatever their IsSelected flag says.
        /// </summary>
        private IList<IControl> GetSelectable()
        {
            return this.Where(x => x.IsSelectable).ToList();
        }

        /// <summary>
        /// Returns the first selectable control whose flag is set, or null when none is.
        /// </summary>
        public IControl GetSelected()
        {
            var selectable = GetSelectable();
            foreach(var control in selectable)
            {
                if(control.IsSelected)
                {
                    return control;
                }
            }
            return null;
        }

        public void Select(IControl control)
        {
            // A control that is not selectable is ignored, and the current selection stays as it
            // is.
            if (control.IsSelectable)
            {
                this.UnselectAll();
                control.IsSelected = true;
            }
        }

        public void SelectNext()
        {
            if (this.Count == 0)
                return;

            var selectable = GetSelectable();
            var selected = GetSelected();

            if (selectable.Count == 0)
                return;

            if (selected == null)
            {
                // With nothing selected, the first selectable control gets the selection and
                // nothing needs clearing.
                selectable[0].IsSelected = true;
            } else
            {
                int selectedIndex = selectable.IndexOf(selected);
                selectedIndex++;

                // Wraps around: with 3 selectable controls and the last one selected, the index
                // goes from 2 to 3 and then back to 0.
                if (selectedIndex >= selectable.Count)
                    selectedIndex = 0;

                this.UnselectAll();
                selectable[selectedIndex].IsSelected = true;
            }
        }

        public void SelectPrev()
        {
            if (this.Count == 0)
                return;

            var selectable = GetSelectable();
            var selected = GetSelected();

            if (selectable.Count == 0)
                return;

            if (selected == null)
            {
                selectable[0].IsSelected = true;
            }
            else
            {
                int selectedIndex = selectable.IndexOf(selected);
                selectedIndex--;

                // Wraps backwards: from index 0 the index drops to -1 and becomes Count - 1, the
                // last selectable control.
                if (selectedIndex < 0)
                    selectedIndex = selectable.Count - 1;

                this.UnselectAll();
                selectable[selectedIndex].IsSelected = true;
            }
        }

        public int IndexOfSelected()
        {
            var selectable = GetSelectable();
            var selectedList = selectable.Where(x => x.IsSelected).ToList();
            if(selectedList.Count == 0)
            {
                return -1;
            } else
            {
                var selected = selectedList[0];
                // Converts to the index in the whole collection; on the main menu the panel and
                // two labels come first, so the first slot button is at 3.
                return this.IndexOf(selected);
            }
        }
    }
}
