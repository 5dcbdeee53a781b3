/*
 * Holds the measured/standard value pairs that the pump calibration screen fits. They are
 * observable items, so edits, adds and removals show in the bound list.
 */
using DiagramDesigner;

namespace SolroRel.Maintenance.ViewModel
{
    public class AdjustValueList : INPCBase
    {
        private System.Collections.ObjectModel.ObservableCollection<ValueItem> _values = new System.Collections.ObjectModel.ObservableCollection<ValueItem>();

        /// <summary>
        /// Starts with two points, 1 to 1 and 5 to 5, which lie on y = x.
        /// </summary>
        public AdjustValueList()
        {
            _values.Add(new ValueItem { Id = 1, InitialValue = 1, StandardValue = 1 });
            _values.Add(new ValueItem { Id = 2, InitialValue = 5, StandardValue = 5 });
        }

        public System.Collections.ObjectModel.ObservableCollection<ValueItem> AdjustValues
        {
            get { return _values; }
            set { _values = value; NotifyChanged("AdjustValues"); }
        }

        public void AppendItem()
        {
            // Ids continue from the count. RemoveItem only drops the last row, so ids made here
            // stay 1 to n without gaps.
            _values.Add(new ValueItem { Id = _values.Count + 1, InitialValue = 1, StandardValue = 1 });
        }

        public void RemoveItem()
        {
            // On an empty list this does nothing.
            if (_values.Count > 0)
                _values.RemoveAt(_values.Count - 1);
        }
    }

    public class ValueItem : INPCBase
    {
        private int _id = 0;
        private double _standard = 0;
        private double _initial = 0;
        public ValueItem()
        {
 
        }

        public int Id
        {
            get { return _id; }
            set { _id = value; NotifyChanged("Id"); }
        }

        public double StandardValue
        {
            get { return _standard; }
            set { _standard = value; NotifyChanged("StandardValue"); }
        }

        public double InitialValue
        {
            get { return _initial; }
            set { _initial = value; NotifyChanged("InitialValue"); }
        }

    }
}
