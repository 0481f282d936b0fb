/*
 * Observable model for one tab whose ClassName is derived from IsSelected: the constructor sets
 * the initial not-selected class and each IsSelected change recomputes it, so a view can bind
 * ClassName alone for selection styling.
 */
using CS2JS.Attributes;
using CS2JS.DotNet;


namespace DORSANIA.Model
{
    public partial class TabItemModel:ObservableObject
    {
        [NotifyProperty]
        public virtual partial object Content {get; set;}
        [NotifyProperty]
        public partial bool IsSelected{get; set;}
        [NotifyProperty]
        public partial object Header {get; set;}
        /** download large resources only was active, use e.g. value [settings]. */
        [NotifyProperty]
        public partial string Tag{ get; set;}
        [NotifyProperty]
        public partial string TemplateKey { get; set;}
        [NotifyProperty]
        public partial string ClassName { get; private set;}

        public TabItemModel()
        {
        UpdateClassName();
        }

        protected override void OnPropertyChanged(string name)
        {
        base.OnPropertyChanged(name);
        switch(name){
          case "IsSelected" : 
            UpdateClassName();  break;
        }
        }

        private void UpdateClassName()
        {
        // Both variants keep the TabItemControl base class and add exactly one of the selection
        // classes.
        ClassName = IsSelected ? "TabItemControl TabItemSelected"
                               : "TabItemControl TabItemNotSelected";
        }
    }
}
