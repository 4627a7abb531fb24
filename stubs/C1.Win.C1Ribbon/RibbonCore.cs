// Replacement for ComponentOne's Ribbon (C1.Win.C1Ribbon), written from this project's callers:
// the enums, the common base of tabs, groups and items, and their collections.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1Ribbon
{
    public enum TextImageRelation
    {
        ImageBeforeText,
        ImageAboveText,
        TextBeforeImage,
        TextBeneathImage
    }

    public enum SupportedGroupSizing
    {
        None,
        Ignore,
        GroupSize,
        TextAlwaysVisible
    }

    public enum FontPadding
    {
        Normal,
        Medium,
        Small
    }

    /// <summary>Something that shows ribbon components (the ribbon, a status bar) and rebuilds on change.</summary>
    internal interface IRibbonHost
    {
        void LayoutChanged();
    }

    /// <summary>Common base of tabs, groups and items: name, text, state, and the owner chain up to the host.</summary>
    public abstract partial class RibbonComponent : Component
    {
        private string name = "";
        private string text = "";
        private string toolTip = "";
        private bool visible = true;
        private bool enabled = true;

        internal RibbonComponent OwnerComponent;
        internal IOwnerList OwnerList;
        internal IRibbonHost RootHost;

        public string Name
        {
            get { return name; }
            set { name = value ?? ""; }
        }

        public virtual string Text
        {
            get { return text; }
            set { text = value ?? ""; OnPropertyChanged(); }
        }

        public object Tag { get; set; }

        public virtual bool Visible
        {
            get { return visible; }
            set { if (visible != value) { visible = value; NotifyLayout(); } }
        }

        public virtual bool Enabled
        {
            get { return enabled; }
            set { if (enabled != value) { enabled = value; OnPropertyChanged(); } }
        }

        public virtual string ToolTip
        {
            get { return toolTip; }
            set { toolTip = value ?? ""; NotifyLayout(); }
        }

        public bool IsDisposed { get; private set; }

        internal IRibbonHost FindHost()
        {
            for (RibbonComponent c = this; c != null; c = c.OwnerComponent)
            {
                if (c.RootHost != null)
                {
                    return c.RootHost;
                }
            }
            return null;
        }

        internal void NotifyLayout()
        {
            FindHost()?.LayoutChanged();
        }

        protected virtual void OnPropertyChanged()
        {
            NotifyLayout();
        }

        /// <summary>Called when a collection owned by this component changes.</summary>
        internal virtual void OnChildrenChanged()
        {
            NotifyLayout();
        }

        protected override void Dispose(bool disposing)
        {
            IsDisposed = true;
            base.Dispose(disposing);
        }
    }

    internal interface IOwnerList
    {
        void RemoveChild(RibbonComponent c);
    }

    /// <summary>
    /// Ordered list of ribbon components, addressable by index or by Name. An owning collection
    /// moves a component out of its previous collection; a link collection (the QAT) only refers.
    /// </summary>
    public abstract partial class RibbonCollectionBase<T> : IEnumerable<T>, IOwnerList where T : RibbonComponent
    {
        private readonly List<T> list = new List<T>();
        private readonly RibbonComponent owner;
        private readonly IRibbonHost host;
        private readonly bool isLink;

        internal RibbonCollectionBase(RibbonComponent owner, IRibbonHost host, bool isLink)
        {
            this.owner = owner;
            this.host = host;
            this.isLink = isLink;
        }

        public int Count
        {
            get { return list.Count; }
        }

        public T this[int index]
        {
            get { return list[index]; }
        }

        /// <summary>The first component with this Name, or null.</summary>
        public T this[string name]
        {
            get
            {
                int i = IndexOf(name);
                return i < 0 ? null : list[i];
            }
        }

        public int Add(T item)
        {
            Insert(list.Count, item);
            return list.IndexOf(item);
        }

        /// <summary>Inserts at index; an index out of range adds at the end.</summary>
        public void Insert(int index, T item)
        {
            if (item == null)
            {
                return;
            }
            if (!isLink && item.OwnerList != null)
            {
                item.OwnerList.RemoveChild(item);
            }
            else if (list.Contains(item))
            {
                list.Remove(item);
            }
            if (index < 0 || index > list.Count)
            {
                index = list.Count;
            }
            list.Insert(index, item);
            if (!isLink)
            {
                item.OwnerList = this;
                item.OwnerComponent = owner;
                if (host != null)
                {
                    item.RootHost = host;
                }
            }
            Changed();
        }

        public void Remove(T item)
        {
            if (item == null || !list.Remove(item))
            {
                return;
            }
            if (!isLink && item.OwnerList == this)
            {
                item.OwnerList = null;
                item.OwnerComponent = null;
                if (host != null)
                {
                    item.RootHost = null;
                }
            }
            Changed();
        }

        public void Remove(string name)
        {
            Remove(this[name]);
        }

        public void RemoveAt(int index)
        {
            Remove(list[index]);
        }

        public void Clear()
        {
            foreach (T item in list.ToArray())
            {
                Remove(item);
            }
        }

        public bool Contains(T item)
        {
            return item != null && list.Contains(item);
        }

        public bool Contains(string name)
        {
            return IndexOf(name) >= 0;
        }

        public int IndexOf(T item)
        {
            return item == null ? -1 : list.IndexOf(item);
        }

        public int IndexOf(string name)
        {
            return list.FindIndex(c => string.Equals(c.Name, name, StringComparison.Ordinal));
        }

        public IEnumerator<T> GetEnumerator()
        {
            return list.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return list.GetEnumerator();
        }

        void IOwnerList.RemoveChild(RibbonComponent c)
        {
            Remove((T)c);
        }

        private void Changed()
        {
            if (owner != null)
            {
                owner.OnChildrenChanged();
            }
            else host?.LayoutChanged();
        }
    }

    public partial class RibbonTabCollection : RibbonCollectionBase<RibbonTab>
    {
        internal RibbonTabCollection(IRibbonHost host) : base(null, host, false)
        {
        }
    }

    public partial class RibbonGroupCollection : RibbonCollectionBase<RibbonGroup>
    {
        internal RibbonGroupCollection(RibbonComponent owner) : base(owner, null, false)
        {
        }
    }

    public partial class RibbonItemCollection : RibbonCollectionBase<RibbonItem>
    {
        internal RibbonItemCollection(RibbonComponent owner, IRibbonHost host, bool isLink) : base(owner, host, isLink)
        {
        }

        /// <summary>Adds a label with this text (an empty string gives a spacer).</summary>
        public RibbonItem Add(string text)
        {
            RibbonLabel label = new RibbonLabel(text);
            Add(label);
            return label;
        }
    }

    public partial class RibbonTab : RibbonComponent
    {
        public RibbonTab()
        {
            Groups = new RibbonGroupCollection(this);
        }

        public RibbonTab(string text) : this()
        {
            Text = text;
        }

        public RibbonGroupCollection Groups { get; private set; }

        public C1Ribbon Ribbon
        {
            get { return RootHost as C1Ribbon; }
        }
    }

    public partial class RibbonGroup : RibbonComponent
    {
        public RibbonGroup()
        {
            Items = new RibbonItemCollection(this, null, false);
        }

        public RibbonGroup(string text) : this()
        {
            Text = text;
        }

        public RibbonItemCollection Items { get; private set; }

        public RibbonTab Tab
        {
            get { return OwnerComponent as RibbonTab; }
        }

        public FontPadding FontPadding { get; set; }
    }
}
