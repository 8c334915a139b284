/*
 * Extension helpers for Picker: one fills its Items with a dictionary's keys, and the other
 * selects an item by its text.
 */
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace ZALLAFEN.Intranet.App.Utils
{
    public static class PickerUtility
    {
        public static void InitializePicker<T>(this Picker picker, Dictionary<string, T> values)
        {
            // Only the keys are used, and the values are ignored. They are appended after any
            // existing items in the dictionary's enumeration order.
            foreach (var option in values.Select(value => value.Key))
            {
                picker.Items.Add(option);
            }
        }

        public static void SelectInPicker(this Picker picker, string option)
        {
            // The loop does not stop at a match, so with duplicate texts the last one is selected.
            // No match leaves SelectedIndex unchanged.
            for (int i = 0; i < picker.Items.Count; i++)
            {
                if (picker.Items[i] == option)
                {
                    picker.SelectedIndex = i;
                }
            }
        }
    }
}
