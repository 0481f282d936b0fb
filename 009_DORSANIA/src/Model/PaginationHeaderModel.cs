/*
 * Drives a table's page header from a paginator object read by property name: Apply copies Total,
 * Top and Skip after clamping them, computes which window of up to ten page links to show, syncs
 * the optional expander content and menu button, then rebuilds the page links, the range suffix
 * and the action links. NavigateToPages shifts only the link window and rebuilds the links from
 * the stored values without rereading the paginator. The expander's IsExpanded state is persisted
 * through a SettingsManager tied to the current ExpanderContent.
 */
using System.Diagnostics;
using CS2JS.Attributes;
using CS2JS.DotNet;
using CS2JS.JavaScript;
using DORSANIA.Commands;
using DORSANIA.Controls;
using DORSANIA.Controls.Pagination;
using DORSANIA.Extensions;

namespace DORSANIA.Model
{
    /**
      * Presents table page header/indicator (control)
      */
    public partial class PaginationHeaderModel:ObservableObject
    {
        [NotifyProperty]
        public partial object ExpanderContent{ get; set;}
        [NotifyProperty]
        public partial ObservableCollection<object> Items{ get; private set;}
        [NotifyProperty]
        public partial object Suffix{ get; private set;}
        [NotifyProperty]
        public partial ObservableCollection<object> Indications{ get; private set;}
        [NotifyProperty]
        public partial bool IsExpandable{ get; set;}
        [NotifyProperty]
        public partial bool IsExpanded{ get; set;}
        [NotifyProperty]
        public partial bool IsPreviousEnabled{ get; set;}
        [NotifyProperty]
        public partial bool IsFollowingEnabled{ get; set;}
        [NotifyProperty]
        public partial bool IsPaginatorVisible{ get; set;}
        // the total amount of records in the query (without paginating).
        public int Total{ get; set;}
        // the current page size.
        public int Top{ get; set;}
        // the current start.
        public int Skip{ get; set;}
        // the maximum number of selectable page links.
        public int LimitOfPages{ get{ return 10;} }

        /// <summary>
        /// Ceiling division: Total 95 with Top 10 gives (95+9)/10 = 10 pages, Total 100 gives 10,
        /// Total 0 gives 0. Top is kept at least 1 by ValidateTop once PopulateItems has run.
        /// </summary>
        public int NumberOfPages{
        get{ 
          return Utility.FloorInt((Total + Top - 1) / Top);
        }
        }
        // the exposed window position.
        public int FirstPage{ get; set;}
        [NotifyProperty]
        public partial object MenuButton{ get; private set;}
          
        /// <summary>
        /// A new manager is built on each access from the current ExpanderContent, so settings
        /// follow whichever content is set at the time.
        /// </summary>
        protected SettingsManager Settings 
        { get{ return new SettingsManager(ExpanderContent); } }

        [NotifyProperty]
        public partial TableViewModel TableView{ get; set;}
        public bool Verbose= false;

        public PaginationHeaderModel()
        {
        Items = new ObservableCollection<object>();
        Indications = new ObservableCollection<object>();
        }
        
        /// <summary>
        /// Calls are removed in builds without DEBUG, and even then they only log when Verbose is
        /// set.
        /// </summary>
        [Conditional("DEBUG")]
        protected void Trace(string m)
        {
        if(Verbose)
          RTE.console.log("["+this+"]: "+m);
        }

        protected void Warning(string m)
        {
        RTE.console.warn("["+this+"]: "+m);
        }

        /**
          * remove all cached page links and status indicators.
          */
        public void Reset()
        {
        Items.Clear();
        Indications.Clear();
        }

        /*
         * @remark: the design assumes that
         * the page selection status is not controlled
         * by the parent/controller, only the source model.
         */
        public void Apply(PaginationParameters p)
        {
        PopulateItems(p);
        }

        //
        // page navigation.
        //
        public void NavigateToPages(bool following)
        {
        if(following){
          // Advances only if another window exists: with 35 pages, FirstPage 20 moves to 30, but
          // FirstPage 30 stays since 40 is not below 35.
          if(FirstPage + LimitOfPages < NumberOfPages){
            FirstPage += LimitOfPages;
          }
        }
        else 
        {
          FirstPage -= LimitOfPages;
          if(FirstPage<0) FirstPage = 0;
        }
        // Rebuilds the links from the stored Total, Top and Skip; the indications are left as they
        // are.
        Populate();
        }

        private int ValidateTop(int argument)
        {
        if(argument<1) {
         // A zero or negative page size falls back to 100 records per page.
         argument = 100;
        }
        return argument;
        }

        private int ValidateSkip(int argument,int limit)
        {
        // A start at or past the total is pulled onto the last record: Total 95 with Skip 120
        // gives 94; Total 0 gives 0.
        if(limit <= argument){
          argument = limit;
          if(0<argument) argument--;
        }
        return argument;
        }

        private int ValidateTotal(int total)
        {
        if(10000<total){
          Trace("W3510-02: pagination total record count was limited to 10000.");
          total = 10000;
        }
        return total;
        }

        protected override void OnPropertyChanged(string name)
        {
        base.OnPropertyChanged(name);
        switch(name){
          case "IsExpanded":
            // Skipped while no expander is attached, which is why PopulateItems clears
            // ExpanderContent before resetting IsExpanded.
            if(ExpanderContent!=null){
              Settings.WriteBoolean("IsExpanded", IsExpanded);
            }break;
          case "IsPreviousEnabled" :
          case "IsFollowingEnabled" :
          case "IsPaginatorVisible" :
            Trace(name+": "+Utility.ReadObjectProperty(this, name));
            break;
        }
        
        }

        protected void PopulateItems(object pgr)
        {
        Trace("populate ["+pgr+"] ...\n"+Utility.ToJSON(pgr));
        Total = ValidateTotal(ReadIntProperty(pgr,"Total"));
        Top  = ValidateTop(ReadIntProperty(pgr,"Top"));
        // Skip is clamped against the already capped Total, so Total is read first. FirstPage then
        // aligns to whole blocks of ten pages: Skip 250 with Top 10 gives 250/100 = 2, so
        // FirstPage 20 and links for pages 21 to 30.
        Skip = ValidateSkip(ReadIntProperty(pgr,"Skip"),Total);
        // specify the first visible page.
        FirstPage = LimitOfPages * Utility.FloorInt(Skip/(LimitOfPages*Top));
        // <expander>
        object    e = Utility.ReadObjectProperty(pgr,"ExpanderContent");
        // Only a changed expander resets the expansion state; the same content keeps the current
        // IsExpanded.
        if(e!=ExpanderContent){
          if(e!=null){
            ExpanderContent = e;
            IsExpandable = true;
            // ExpanderContent is already set here, so the stored flag is read for the new content.
            IsExpanded = Settings.ReadBoolean("IsExpanded");
          }
          else
          {
            ExpanderContent = null;
            IsExpandable = false;
            IsExpanded = false;
          }
        }
        // </expander>
        object menuButton = Utility.ReadObjectProperty(pgr,"MenuButton");
        if(menuButton!=MenuButton) MenuButton = menuButton;
        Populate();
        // <indications>
        Indications.Clear();
        // Action links are rebuilt on each call from the paginator's flags; the refresh link
        // always comes last.
        if(ReadBooleanProperty(pgr,"IsFiltered")){
          Indications.Add(new ActionLinkControl()
          {
        ClassName = "PaginationIndication",
        Content  = new TextResourceModel("{DORSANIA.R.Pagination.Filtering.Clear}"),
        Command = new PaginationFilteringClearCommand(),
        Title = "Clear Filter"
          });
        }
        if(ReadBooleanProperty(pgr,"IsSorted")){
          Indications.Add(new ActionLinkControl()
          {
        ClassName = "PaginationIndication",
        Content = new TextResourceModel("{DORSANIA.R.Pagination.Ordering.Clear}"),
        Command = new PaginationSortingClearCommand(),
        Title =  "Clear Sorting"
          });
        }
        if(ReadBooleanProperty(pgr,"CanSelectColumns")){
          Indications.Add(new ActionLinkControl()
          {
        ClassName = "PaginationIndication",
        Content = new TextResourceModel("{DORSANIA.R.Pagination.SelectColumns.Label}"),
        Title = ResourceManager.ConvertToHtmlString("{DORSANIA.R.Pagination.SelectColumns.Title}"),
        Command = new PaginationColumnSelectCommand()
          });
        }
        if(ReadBooleanProperty(pgr,"CanDownloadData")){
          Indications.Add(new ActionLinkControl()
          {
        ClassName = "PaginationIndication",
        Content = new TextResourceModel("{DORSANIA.R.Pagination.DownloadData.Label}"),
        Command = new TableDataDownloadCommand()
          });
        }
        // refresh
        Indications.Add(new ActionLinkControl()
        {
          ClassName = "PaginationIndication",
          Content = new TextResourceModel("{DORSANIA.R.Pagination.Refresh.Label}"),
          Title = ResourceManager.ConvertToHtmlString("{DORSANIA.R.Pagination.Refresh.Title}"),
          Command = new TableControlRefreshCommand()
        });
        // </indications>
        }

        private void Populate()
        {
        // reset current page status.
        Items.Clear();
        // from <0 up to <LimitOfPages.
        int top = NumberOfPages;        
        int start = FirstPage;
        int stop  = start + LimitOfPages;
        // box the result.
        if(top<stop) stop = top;
        // visualize current 'view' window, pages start..stop
        Trace("populate ("+start+", "+stop+", "+top+") ...");
        for(int k = start; k < stop; k++){
          int offset  = Top*k;
          int limit   = offset + Top;
          // A link is marked selected when its record range contains Skip, so at most one link in
          // the window is.
          bool selected = offset <= Skip && Skip < limit;
          // create a link.
          Items.Add(new PaginationItem()
          { 
        Caption = (k+1)+"",
        ClassName = "PaginationItem "+(selected ? "PaginationItemSelected" : "PaginationItemOther"),
        Offset  = offset,
        Fetch  = Top
          });
        }
        // range of the current page.
        int     a = Top*(Skip/Top);
        // a is the start of the page holding Skip: Skip 94 with Top 10 gives a 90 and b 100 capped
        // to 95; a is then made one-based unless Total is 0, so the suffix reads 91 to 95 of 95.
        int     b = a + Top;
        if(Total < b) b = Total;
        // From a-To b of total.
        if(0<Total) a++;
        Suffix = new TextResourceModel(
          "{DORSANIA.R.Pagination.Suffix.L1} "+a+
          " {DORSANIA.R.Pagination.Suffix.L2} "+b+
          " {DORSANIA.R.Pagination.Suffix.L3} "+Total+
          " {DORSANIA.R.Pagination.Suffix.L4} "+NumberOfPages+
          " {DORSANIA.R.Pagination.Suffix.L5}");
        IsPreviousEnabled = 0 < FirstPage;
        IsFollowingEnabled = FirstPage + LimitOfPages < NumberOfPages;
        // A single page hides the paginator.
        IsPaginatorVisible = 1 < NumberOfPages;
        }

        /// <summary>
        /// The paginator is expected to expose Total, Top and Skip as integers and the flags as
        /// booleans, read by name.
        /// </summary>
        private int ReadIntProperty(object pgr,string pname)
        {
        return (int)Utility.ReadObjectProperty(pgr,pname);
        }

        private bool ReadBooleanProperty(object pgr,string pname)
        {
        return (bool)Utility.ReadObjectProperty(pgr,pname);
        }
    }
}
