/*
 * Describes one table column: how its cells are built and edited, how it sorts and filters, and
 * the header cell that shows its title. The header presenter reads the width fields and calls
 * CreateHeaderCell before measuring. Subclasses such as DateColumn override GenerateElement,
 * GenerateEditingElement, PrepareCellForEdit and CommitEditingElementBindings to supply the
 * display and editor controls. Source values are read and written by reflection through the
 * property named by Binding's path. The filter choices are built once per column and cached.
 */
#region using clause
using System.Data;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Data;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Shapes;
#endregion

namespace Integration.Controls
{
    public class Column : FrameworkElement
    {
        public Table OwningTable;

        public string UniqueID;

        /// <summary>
        /// Width requested for the column, with -1 meaning none. The header presenter copies it
        /// into DesiredCellsWidth only when it is above zero and DesiredCellsWidth is still zero.
        /// </summary>
        private int _initialWidth = -1;
        private bool _isMandatory;

        private bool _multiUpdateAllowed;

        private int _bitArrayIndex = -1;

        private bool _hideFilter;

        private string _sortFieldName;

        private SortFieldType _sortFieldType;

        private SortFieldValueType _sortFieldValueType;

        private SortOrder _sortOrder = SortOrder.None;

        private string _filterFieldName;

        private FilterFieldType _filterFieldType;

        private FilterFieldValueType _filterFieldValueType;

        private HeaderCell _headerCell;

        private bool _hierarchyColumn;

        public int InitialWidth
        {
            get { return _initialWidth; }
            set { _initialWidth = value; }
        }

        /// <summary>
        /// Width used to lay out this column's header, in pixels. Zero means not yet measured, and
        /// the header presenter then fills it from InitialWidth or from the header's own measured
        /// width. Once it is above zero, later measure passes use it as the width and keep it.
        /// </summary>
        public double DesiredCellsWidth;

        public bool IsMandatory
        {
            get
            {
                return _isMandatory;
            }
            set
            {
                _isMandatory = value;
            }
        }

        public bool MultiUpdateAllowed
        {
            get
            {
                return _multiUpdateAllowed;
            }
            set
            {
                _multiUpdateAllowed = value;
            }
        }

        public int BitArrayIndex
        {
            get
            {
                return _bitArrayIndex;
            }
            set
            {
                _bitArrayIndex = value;
            }
        }

        public string Header { get; set; }

        public bool HideFilter
        {
            get
            {
                return _hideFilter;
            }
            set
            {
                _hideFilter = value;
            }
        }

        public string SortFieldName
        {
            get
            {
                return _sortFieldName;
            }
            set
            {
                _sortFieldName = value;
            }
        }

        public SortFieldType SortFieldType
        {
            get
            {
                return _sortFieldType;
            }
            set
            {
                _sortFieldType = value;
            }
        }

        public SortFieldValueType SortFieldValueType
        {
            get
            {
                return _sortFieldValueType;
            }
            set
            {
                _sortFieldValueType = value;
            }
        }

        public SortOrder SortOrder
        {
            get
            {
                return _sortOrder;
            }
            set
            {
                _sortOrder = value;
            }
        }

        public string FilterFieldName
        {
            get
            {
                return _filterFieldName;
            }
            set
            {
                _filterFieldName = value;
            }
        }

        public FilterFieldType FilterFieldType
        {
            get
            {
                return _filterFieldType;
            }
            set
            {
                _filterFieldType = value;
            }
        }

        public FilterFieldValueType FilterFieldValueType
        {
            get
            {
                return _filterFieldValueType;
            }
            set
            {
                _filterFieldValueType = value;
            }
        }

        public string FilterConditionValue { get; set; }

        public FilterConditionItem FilterConditionItem { get; set; }


        public HeaderCell HeaderCell
        {
            get
            {
                return _headerCell;
            }
            // Internal, so code outside the assembly can only read the header cell;
            // CreateHeaderCell is what normally sets it.
            internal set
            {
                _headerCell = value;
            }
        }

        public bool HierarchyColumn
        {
            get
            {
                return _hierarchyColumn;
            }
            set
            {
                _hierarchyColumn = value;
            }
        }


        private Binding _binding;
        public virtual Binding Binding
        {
            get
            {
                return _binding;
            }
            set
            {
                // Assigning the same instance again skips the flag updates below.
                if (_binding != value)
                {
                    _binding = value;
                    if (_binding != null)
                    {
                        // The flags are set on the caller's own Binding object, so assign a
                        // binding before WPF has used it; WPF refuses changes to a binding that is
                        // already in use.
                        _binding.ValidatesOnExceptions = true;
                        _binding.NotifyOnValidationError = true;
                    }
                }
            }
        }

        /// <summary>
        /// The read-only, invalid and dirty bindings are only stored by the column; whatever reads
        /// them does the binding.
        /// </summary>
        private Binding _isCellReadOnly;
        public virtual Binding IsCellReadOnly
        {
            get
            {
                return _isCellReadOnly;
            }
            set
            {
                if (_isCellReadOnly != value)
                {
                    _isCellReadOnly = value;
                }
            }
        }

        private bool _isReadOnlyColor = true;
        public bool IsReadOnlyColor
        {
            get
            {
                return _isReadOnlyColor;
            }

            set
            {
                if (_isReadOnlyColor != value)
                {
                    _isReadOnlyColor = value;
                }
            }
        }

        private Binding _isCellInvalid;
        public virtual Binding IsCellInvalid
        {
            get
            {
                return _isCellInvalid;
            }
            set
            {
                if (_isCellInvalid != value)
                {
                    _isCellInvalid = value;
                }
            }
        }

        private Binding _isCellDirty;
        public virtual Binding IsCellDirty
        {
            get
            {
                return _isCellDirty;
            }
            set
            {
                if (_isCellDirty != value)
                {
                    _isCellDirty = value;
                }
            }
        }

        /// <summary>
        /// Reports that an editor exists, but the base GenerateEditingElement returns null, so an
        /// editing column has to override that method too.
        /// </summary>
        public virtual bool HasEditingElement
        {
            get
            {
                return true;
            }
        }

        public void CreateHeaderCell()
        {
            // A second call keeps the existing header cell. Header is copied into the cell's
            // Content only here, so changing Header afterwards does not change the title already
            // shown.
            if (_headerCell != null)
            {
                return;
            }
            _headerCell = new HeaderCell();
            _headerCell.Column = this;
            _headerCell.Content = Header;
        }

        /// <summary>
        /// The base builds no display element; subclasses create the cell content here.
        /// </summary>
        public virtual FrameworkElement GenerateElement(Cell cell, object dataItem)
        {
            return null;
        }

        public virtual FrameworkElement GenerateEditingElement(Cell cell, object dataItem)
        {
            return null;
        }

        /// <summary>
        /// Returns whatever FilterControl holds, which the base never creates, so the result can be
        /// null. DateColumn overrides this to create a date picker on first use.
        /// </summary>
        public virtual FrameworkElement GetFilterControl()
        {
            return FilterControl;
        }

        public FrameworkElement FilterControl;

        /// <summary>
        /// The first entry of GetFilterConditionItems is the default, so the order of that list
        /// decides it; for the base list that is Equals. Returns null when the list is null or
        /// empty.
        /// </summary>
        public virtual FilterConditionItem GetDefaultFilterCondition()
        {
            ObservableCollection<FilterConditionItem> coll = GetFilterConditionItems();
            if (coll == null)
            {
                return null;
            }
            if (coll.Count == 0)
            {
                return null;
            }

            return coll[0];
        }

        /// <summary>
        /// Cache for GetFilterConditionItems; subclasses fill this same field with their own list.
        /// </summary>
        protected ObservableCollection<FilterConditionItem> FilterConditionsCollection;

        public virtual ObservableCollection<FilterConditionItem> GetFilterConditionItems()
        {
            // Built on the first call and cached, so every call returns the same collection
            // instance and changes made to it are seen by later callers. The base list holds two
            // entries, Equals then Does Not Equal, whose image paths are WPF pack URIs into this
            // assembly's Images folder.
            if (FilterConditionsCollection == null)
            {
                ObservableCollection<FilterConditionItem> coll = new ObservableCollection<FilterConditionItem>();

                FilterConditionItem item = null;

                item = new FilterConditionItem();
                item.ImagePath = "/Integration.Controls;component/Images/Equals.png";
                item.ImagePath2 = "/Integration.Controls;component/Images/ddEquals.png";
                item.Condition = "Equals";
                item.FilterConditionType = FilterConditionType.Equals;
                coll.Add(item);

                item = new FilterConditionItem();
                item.ImagePath = "/Integration.Controls;component/Images/DoesNotEqual.png";
                item.ImagePath2 = "/Integration.Controls;component/Images/ddDoesNotEqual.png";
                item.Condition = "Does Not Equal";
                item.FilterConditionType = FilterConditionType.DoesNotEqual;
                coll.Add(item);

                FilterConditionsCollection = coll;
            }
            return FilterConditionsCollection;
        }


        /// <summary>
        /// The base keeps no value and returns null; DataItemColumn returns the TextBox text and
        /// DateColumn the selected date.
        /// </summary>
        public virtual object PrepareCellForEdit(FrameworkElement editingElement, RoutedEventArgs editingEventArgs)
        {
            return null;
        }

        public virtual void RefreshCellContent(FrameworkElement element, string propertyName)
        {

        }

        protected internal virtual void CancelCellEdit(FrameworkElement editingElement, object uneditedValue)
        {

        }

        /// <summary>
        /// The base does nothing, so typed values reach the source only through the editor's own
        /// binding updates unless a subclass pushes them here, as DateColumn does.
        /// </summary>
        public virtual void CommitEditingElementBindings(Cell cell)
        {

        }

        public virtual void FocusElement(Cell cell)
        {
            if (cell.Content != null)
            {
                (cell.Content as FrameworkElement).Focus();
            }
            else
            {
                cell.Focus();
            }
        }

        /// <summary>
        /// Same as FocusElement by default; DateColumn overrides it to select and focus its date
        /// text box.
        /// </summary>
        public virtual void FocusEditingElement(Cell cell)
        {
            if (cell.Content != null)
            {
                (cell.Content as FrameworkElement).Focus();
            }
            else
            {
                cell.Focus();
            }
        }

        public virtual bool IsValidValue(Cell cell)
        {
            return true;
        }

        public virtual void OnCommitCanceled(Cell cell, object oldvalue, object newvalue)
        {

        }

        /// <summary>
        /// Looks up a public property whose name is the whole text of Binding.Path.Path and returns
        /// its value, or null when there is no such property. Binding and its Path must be set. A
        /// nested path such as Order.Date is looked up as a single name, so it finds no property
        /// and yields null.
        /// </summary>
        public virtual object GetSourceValue(object dataItem)
        {
            string propName = Binding.Path.Path;

            System.Reflection.PropertyInfo pi = dataItem.GetType().GetProperty(propName);
            if (pi != null)
            {
                return pi.GetValue(dataItem, null);
            }
            return null;
        }

        /// <summary>
        /// Uses the same lookup as GetSourceValue and skips the write without error when no
        /// property matches. PropertyInfo.SetValue does no type conversion, so newValue must
        /// already be of the property's type.
        /// </summary>
        public virtual void SetSourceValue(object dataItem, object newValue)
        {
            string propName = Binding.Path.Path;

            System.Reflection.PropertyInfo pi = dataItem.GetType().GetProperty(propName);

            if (pi != null)
            {
                pi.SetValue(dataItem, newValue, null);
            }

        }
    }




}
