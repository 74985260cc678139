using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Data;
using Integration;
using System.Windows.Controls;
using System.Collections.Specialized;

namespace Integration.Controls
{
    /// <summary>
    /// Represents a potentially abstract definition of a property, which can be bound to 
    /// as a data point or exposed as a column in a property grid-like view.
    /// Roughly corresponds to a single Property Row in the
    /// Property Grid representation.
    /// </summary>
    /// <remarks>
    /// This element being a FrameworkElement will help ensure that consumers of the Integration API
    /// can figure out what inherited resources are available to it given nested XML content
    /// in a parent element, since Property Definitions can include DataTemplates, and it is convenient
    /// in XAML to be able to simply reference a resource key for a template, which would be looked
    /// up within the inherited resource context
    /// </remarks>
    public class PropertyDefinition : FrameworkElement, ITreeItem, INotifyPropertyChanged
    {
        #region CTORs
        
        /// <summary>
        /// Default Constructor
        /// </summary>
        public PropertyDefinition()
        {
            // Added child definitions reach Children only through this handler, which watches the
            // collection created with the field and moves to any collection set through Items.
            _items.CollectionChanged += new NotifyCollectionChangedEventHandler(OnItemsCollectionChanged);
        }
        #endregion
        
        #region INotifyPropertyChanged Impl
        /// <summary>
        /// Implements <see cref="INotifyPropertyChanged.PropertyChanged" />.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the PropertyChanged event for the given property.
        /// </summary>
        /// <param name="propertyName">The name of the property that has changed.</param>
		protected virtual void OnPropertyChanged(string propertyName)
        {
            // The handler list is copied to a local first, so a handler removed between the null
            // check and the call cannot cause a null dereference.
            var ch = PropertyChanged;
            if (ch != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                ch(this, e);
            }
        }
        #endregion
        
        #region Properties (Public)
        /// <summary>
        /// The user presented title of the Property.
        /// </summary>
        public string PropertyLabel
        {
            get { return _propertyLabel; }
            set { _propertyLabel = value; }
        }
        /// <summary>
        /// The PropertyCollection-wide uniqe identifier for this
        /// <see cref="PropertyDefinition"/>.
        /// </summary>
        public string PropertyName
        {
            get { return _propertyName; }
            set { _propertyName = value; }
        }
        /// <summary>
        /// Denotes whether this Property instance is a property group.
        /// </summary>
        public bool IsPropertyGroup
        {
            get { return _isPropertyGroup; }
            set { _isPropertyGroup = value; }
        }
        /// <summary>
        /// Denotes whether this Property instance should be read only.
        /// </summary>
        public bool IsReadOnly
        {
            get { return _isReadOnly; }
            set { _isReadOnly = value; }
        }
        /// <summary>
        /// Denotes whether the value of this Property instance must be non-empty.
        /// </summary>
        public bool IsMandatory
        {
            get { return _isMandatory; }
            set { _isMandatory = value; }
        }
        /// <summary>
        /// This DataTemplate will be used to display a copy of the content,
        /// when the FrameworkElement is viewed in non-editing situations
        /// </summary>
        public DataTemplate CellTemplate
        {
            get { return _cellTemplate; }
            // Assigning the same template instance again is ignored, and a change raises no
            // notice.
            set 
            { 
                if (_cellTemplate != value)
                {
                    _cellTemplate = value;
                }
            }
        }
        /// <summary>
        /// This DataTemplate will be used to display a copy of the content,
        /// when the FrameworkElement is viewed in editing situations
        /// </summary>
        public DataTemplate CellEditingTemplate
        {
            get { return _cellEditingTemplate; }
            set
            {
                if (_cellEditingTemplate != value)
                {
                    _cellEditingTemplate = value;
                }
            }
        }
        /// <summary>
        /// PropertyDefinitions can be composite in nature, meaning that they are
        /// a Container and implementation of PropertyDefinitions, representing
        /// a tree of PropertyDefinitions that as a whole create an abstract definition
        /// of a piece of data, which is often composed of multiple simple values.
        /// 
        /// An example of this would be a geocoordinate PropertyDefinition that is composed of an x,y,z simple
        /// numeric PropertyDefinition
        /// </summary>
        public ObservableCollection<PropertyDefinition> Items
        {
            get { return _items; }
            // The CollectionChanged handler moves from the previous collection to the new one.
            set
            {
                if (_items != null)
                    _items.CollectionChanged -= OnItemsCollectionChanged;
                _items = value;
                if (_items != null)
                    _items.CollectionChanged += new NotifyCollectionChangedEventHandler(OnItemsCollectionChanged);
            }
        }
        /// <summary>
        /// The child collection is a combination of "child" PropertyDefinitions, and "child"
        /// Cells, and is actually what is data-bound in the fully visualized form of a Grid
        /// </summary>
        public ObservableCollection<object> Children
        {
            get { return _children; }
            set { _children = value; }
        }
        /// <summary>
        /// Nullable boolean value indicating whether this PropertyDefinition represents
        /// data that is of a simple enough nature, so as to be itself visualize
        /// as a Cell, or rather, it represents a collection of data, so must be
        /// expanded in order to be visualized via a set of child PropertyDefinitions
        /// which together will eventually yield simple data suitable for a single-cell
        /// visualization.
        /// 
        /// This property being null means something different from it being false.  False
        /// means that the Property DOES NOT HAVE items, True means that it does,
        /// but Null means that the Collection of items has never be inspected/attempted
        /// to be populated.
        /// </summary>
        public bool? HasItems
        {
            get { return _hasItems; }
            set 
            {
                // Null compared with null counts as equal, so no notice is raised. A change from
                // null to false does raise one, because false means inspected and empty.
                if (value == _hasItems) { return; }
                _hasItems = value;
                OnPropertyChanged("HasItems");
            }
        }
        /// <summary>
        /// Only IsExpanded and HasItems raise PropertyChanged. Changes to the other properties are
        /// not announced, so bound views will not see them.
        /// </summary>
        public bool IsExpanded
        {
            get { return _isExpanded; }
            set
            {
                if (value == _isExpanded) { return; }
                _isExpanded = value;
                OnPropertyChanged("IsExpanded");
            }
        }
        /// <summary>
        /// This property defines how the PropertyDefinition will be bound to in order
        /// to establish whether a particular Cell should be considered "read only"
        /// </summary>
        public virtual Binding IsCellReadOnly
        {
            // Virtual so a derived definition can supply its own binding instead of the stored
            // one.
            get { return this._isCellReadOnly; }
            set
            {
                if (_isCellReadOnly != value)
                {
                    _isCellReadOnly = value;
                }
            }
        }
        /// <summary>
        /// This property defines how the PropertyDefinition will be bound to in order
        /// to establish whether a particular Cell's value should be considered "valid"
        /// </summary>
        public virtual Binding IsCellInvalid
        {
            get { return this._isCellInvalid; }
            set
            {
                if (_isCellInvalid != value)
                {
                    _isCellInvalid = value;
                }
            }
        }
        /// <summary>
        /// This property defines how the PropertyDefinition will be bound to in order
        /// to establish whether a particular Cell's value should be considered "dirty"
        /// </summary>
        public virtual Binding IsCellDirty
        {
            get { return this._isCellDirty; }
            set
            {
                if (_isCellDirty != value)
                {
                    _isCellDirty = value;
                }
            }
        }
        #endregion
        
        #region Properties (Internal/Private)
        /// <summary>
        /// True only when an editing template exists and is a different instance from the display
        /// template. With no editing template, or the same template in both slots, editing uses the
        /// display template.
        /// </summary>
        internal bool HasDistinctTemplates
        {
            get
            {
                if (this._cellEditingTemplate == null)
                {
                    return false;
                }
                else
                {
                    // This is a reference comparison, so two separately built templates with
                    // identical content still count as distinct.
                    if (this._cellTemplate != this._cellEditingTemplate)
                    {
                        return true;
                    }
                    return false;
                }
            }
        }
        #endregion
        
        #region Methods (Private)
        /// <summary>
        /// Mirrors added PropertyDefinitions into Children, which may also hold cells. On any Add
        /// it rescans all of Items and appends each item not already present, in Items order. An
        /// instance already in Children is not added twice. Other actions leave Children as it is.
        /// </summary>
        void OnItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            foreach (PropertyDefinition item in _items)
            {
                // IndexOf searches the whole mixed Children list, so each Add costs Items count
                // times Children count comparisons.
                if (e.Action == NotifyCollectionChangedAction.Add && _children.IndexOf(item) == -1)
                {
                    _children.Add(item);
                }
            }
        }
        #endregion
        
        #region Methods (Public)
        /// <summary>
        /// The cell and dataItem arguments are not used here; they are available to overriding
        /// classes.
        /// </summary>
        public virtual FrameworkElement GenerateElement(Cell cell, object dataItem)
        {
            if (this.CellTemplate != null)
            {
                // LoadContent builds a new element tree on every call, so each cell gets its own
                // instance. The result is null if the template's root is not a FrameworkElement.
                return this.CellTemplate.LoadContent() as FrameworkElement;
            }
            return null;
        }
        /// <summary>
        /// A distinct editing template is used even when CellTemplate is null. Otherwise this falls
        /// back to the display template, and returns null when neither is set.
        /// </summary>
        public virtual FrameworkElement GenerateEditingElement(Cell cell, object dataItem)
        {
            if (this.HasDistinctTemplates)
            {
                return this.CellEditingTemplate.LoadContent() as FrameworkElement;
            }
            else if (this.CellTemplate != null)
            {
                return this.CellTemplate.LoadContent() as FrameworkElement;
            }
            return null;
        }
        /// <summary>
        /// Empty hook that overriding classes fill in to push edited values back through their
        /// bindings.
        /// </summary>
        public virtual void CommitEditingElementBindings(Cell cell)
        {
        }
        #endregion
        
        #region Data
        /// <summary>
        /// Public field that nothing in this class assigns; it stays null until something outside
        /// sets it.
        /// </summary>
        public Table Owner;
        string _propertyLabel;
        string _propertyName;
        bool _isPropertyGroup;
        bool _isReadOnly;
        bool _isMandatory;
        DataTemplate _cellTemplate;
        DataTemplate _cellEditingTemplate;
        ObservableCollection<PropertyDefinition> _items = new ObservableCollection<PropertyDefinition>();
        ObservableCollection<object> _children = new ObservableCollection<object>();
        /// <summary>
        /// Null means the child collection has never been inspected, which is different from false.
        /// </summary>
        Nullable<bool> _hasItems = null;
        bool _isExpanded = false;
        /// <summary>
        /// Denotes the material that should be bound to in order to determine
        /// whether a particular Cell should bind itself in such a way so as
        /// to be considered "Read Only".  If not supplied, the Cell will never
        /// established itself as read-only.
        /// </summary>
        Binding _isCellReadOnly;
        /// <summary>
        /// Denotes the material that should be bound to in order to determine
        /// whether a particular Cell should bind itself in such a way so as
        /// to show an "Invalid" UI.
        /// Discusses the validity of the value of the DataItem
        /// </summary>
        Binding _isCellInvalid;
        /// <summary>
        /// Denotes the material that should be bound to in order to determine
        /// whether a particular Cell should bind itself in such a way so as
        /// to show a "Dirty" UI.
        /// Discusses the condition of the value of the DataItem
        /// </summary>
        Binding _isCellDirty;
        public string UniqueID = string.Empty;
        #endregion
    }
}
