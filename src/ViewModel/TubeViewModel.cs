/*
 * Keeps five tube racks for binding, each an observable list of tube ids with its row and column
 * counts. Racks start empty with zero counts. Each UpdateRack method rebuilds one rack's ids in
 * place from a row and column count, so bound views follow through the collection's own
 * notifications. An id joins a rack prefix, a column letter and a two-digit row.
 */
using DiagramDesigner;
using System.Collections.ObjectModel;

namespace SolroRel.Maintenance.ViewModel
{
   public class TubeViewModel : INPCBase
    {
        ObservableCollection<TubeIdModel> rack1Tubes = new ObservableCollection<TubeIdModel>();
        int rowCount1 = 0, columnCount1 = 0;

        ObservableCollection<TubeIdModel> rack2Tubes = new ObservableCollection<TubeIdModel>();
        int rowCount2 = 0, columnCount2 = 0;

        ObservableCollection<TubeIdModel> rack3Tubes = new ObservableCollection<TubeIdModel>();
        int rowCount3 = 0, columnCount3 = 0;

        ObservableCollection<TubeIdModel> rack4Tubes = new ObservableCollection<TubeIdModel>();
        int rowCount4 = 0, columnCount4 = 0;

        ObservableCollection<TubeIdModel> rack5Tubes = new ObservableCollection<TubeIdModel>();
        int rowCount5 = 0, columnCount5 = 0;

        /// <summary>
        /// Replaces the field-initialized collections with new empty ones through the setters,
        /// which raises a change notification for each rack property.
        /// </summary>
        public TubeViewModel()
        {
            Rack1Tubes = new ObservableCollection<TubeIdModel>();
            Rack2Tubes = new ObservableCollection<TubeIdModel>();
            Rack3Tubes = new ObservableCollection<TubeIdModel>();
            Rack4Tubes = new ObservableCollection<TubeIdModel>();
            Rack5Tubes = new ObservableCollection<TubeIdModel>();
        }

        /// <summary>
        /// Rows run from row down to 1 and columns from 'A', so UpdateRack1(2, 3) gives "1A02",
        /// "1B02", "1C02", "1A01", "1B01", "1C01". The prefix here is the literal "1".
        /// </summary>
        public void UpdateRack1(int row, int column, string headNum = "2")
        {
            // Clearing the existing collection instead of assigning a new one keeps bound views
            // attached. They see a reset followed by one add per tube.
            Rack1Tubes.Clear();
            // Counts are set before the loop because its bounds read these properties. A row or
            // column of 0 leaves the rack empty.
            Rack1RowCount = row; Rack1ColumnCount = column;
            for (int i = Rack1RowCount; i >= 1; i--)
            {
                for (int j = 65; j <= 64 + Rack1ColumnCount; j++)
                {
                    // D2 pads rows to two digits, so row 7 becomes "07", and rows from 100 up take
                    // three digits. Column counts above 26 continue past 'Z' to the next character
                    // codes.
                    Rack1Tubes.Add(new TubeIdModel { Id = "1" + ((char)j).ToString() + i.ToString("D2") });
                }


            }
        }

        /// <summary>
        /// Same layout as rack 1 with headNum as the prefix: UpdateRack2(3, 1) gives "2A03",
        /// "2A02", "2A01".
        /// </summary>
        public void UpdateRack2(int row, int column, string headNum = "2")
        {
            Rack2Tubes.Clear();
            Rack2RowCount = row; Rack2ColumnCount = column;
            for (int i = Rack2RowCount; i >= 1; i--)
            {
                for (int j = 65; j <= 64 + Rack2ColumnCount; j++)
                {
                    Rack2Tubes.Add(new TubeIdModel { Id = headNum + ((char)j).ToString() + i.ToString("D2") });
                }
            }
        }

        /// <summary>
        /// Defaults to prefix "3". Another headNum changes only the id text, not which collection
        /// is filled.
        /// </summary>
        public void UpdateRack3(int row, int column, string headNum = "3")
        {
            Rack3Tubes.Clear();
            Rack3RowCount = row; Rack3ColumnCount = column;
            for (int i = Rack3RowCount; i >= 1; i--)
            {
                for (int j = 65; j <= 64 + Rack3ColumnCount; j++)
                {
                    Rack3Tubes.Add(new TubeIdModel { Id = headNum + ((char)j).ToString() + i.ToString("D2") });
                }
            }
        }

        /// <summary>
        /// Same build for rack 4, prefix "4" by default.
        /// </summary>
        public void UpdateRack4(int row, int column, string headNum = "4")
        {
            Rack4Tubes.Clear();
            Rack4RowCount = row; Rack4ColumnCount = column;
            for (int i = Rack4RowCount; i >= 1; i--)
            {
                for (int j = 65; j <= 64 + Rack4ColumnCount; j++)
                {
                    Rack4Tubes.Add(new TubeIdModel { Id = headNum + ((char)j).ToString() + i.ToString("D2") });
                }
            }
        }

        /// <summary>
        /// Same build for rack 5, prefix "5" by default.
        /// </summary>
        public void UpdateRack5(int row, int column, string headNum = "5")
        {
            Rack5Tubes.Clear();
            Rack5RowCount = row; Rack5ColumnCount = column;
            for (int i = Rack5RowCount; i >= 1; i--)
            {
                for (int j = 65; j <= 64 + Rack5ColumnCount; j++)
                {
                    Rack5Tubes.Add(new TubeIdModel { Id = headNum + ((char)j).ToString() + i.ToString("D2") });
                }
            }
        }

        /// <summary>
        /// The setter swaps the whole collection and notifies. The UpdateRack methods never use it;
        /// they edit the current instance.
        /// </summary>
        public ObservableCollection<TubeIdModel> Rack1Tubes
        {
            get
            {
                return rack1Tubes;
            }

            set
            {
                rack1Tubes = value;
                NotifyChanged("Rack1Tubes");
            }
        }

        public int Rack1RowCount
        {
            get
            { return rowCount1; }
            set { rowCount1 = value; NotifyChanged("Rack1RowCount"); }
        }
        public int Rack1ColumnCount
        {
            get { return columnCount1; }
            set { columnCount1 = value; NotifyChanged("Rack1ColumnCount"); }
        }

        public ObservableCollection<TubeIdModel> Rack2Tubes
        {
            get
            {
                return rack2Tubes;
            }

            set
            {
                rack2Tubes = value;
                NotifyChanged("Rack2Tubes");
            }
        }

        public int Rack2RowCount
        {
            get
            { return rowCount2; }
            set { rowCount2 = value; NotifyChanged("Rack2RowCount"); }
        }
        public int Rack2ColumnCount
        {
            get { return columnCount2; }
            set { columnCount2 = value; NotifyChanged("Rack2ColumnCount"); }
        }

        public ObservableCollection<TubeIdModel> Rack3Tubes
        {
            get
            {
                return rack3Tubes;
            }

            set
            {
                rack3Tubes = value;
                NotifyChanged("Rack3Tubes");
            }
        }

        public int Rack3RowCount
        {
            get
            { return rowCount3; }
            set { rowCount3 = value; NotifyChanged("Rack3RowCount"); }
        }
        public int Rack3ColumnCount
        {
            get { return columnCount3; }
            set { columnCount3 = value; NotifyChanged("Rack3ColumnCount"); }
        }

        public ObservableCollection<TubeIdModel> Rack4Tubes
        {
            get
            {
                return rack4Tubes;
            }

            set
            {
                rack4Tubes = value;
                NotifyChanged("Rack4Tubes");
            }
        }

        public int Rack4RowCount
        {
            get
            { return rowCount4; }
            set { rowCount4 = value; NotifyChanged("Rack4RowCount"); }
        }
        public int Rack4ColumnCount
        {
            get { return columnCount4; }
            set { columnCount4 = value; NotifyChanged("Rack4ColumnCount"); }
        }

        public ObservableCollection<TubeIdModel> Rack5Tubes
        {
            get
            {
                return rack5Tubes;
            }

            set
            {
                rack5Tubes = value;
                NotifyChanged("Rack5Tubes");
            }
        }

        public int Rack5RowCount
        {
            get
            { return rowCount5; }
            set { rowCount5 = value; NotifyChanged("Rack5RowCount"); }
        }
        public int Rack5ColumnCount
        {
            get { return columnCount5; }
            set { columnCount5 = value; NotifyChanged("Rack5ColumnCount"); }
        }
    }

    /// <summary>
    /// One tube position. Id is the text built by the UpdateRack methods and raises a notification
    /// when set.
    /// </summary>
    public class TubeIdModel : INPCBase
    {
        private string _id="";
        public string Id
        {
            get { return _id; }
            set { _id = value; NotifyChanged("Id"); }
        }
    }
}
