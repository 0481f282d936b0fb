/*
 * Works out the author of whatever item the control is bound to and exposes that contact as
 * Author, which the template displays. Each DataContext change runs OnDataContextChanged. That
 * method reads an author id from one of several supported model types, then looks the id up
 * through ContactManager. IsOptional decides whether a missing id leaves Author null or still
 * triggers a lookup.
 */
using QUASADEX.UI.Models.Abstract;
using Applications.Chat.Data;
using CS2JS.Attributes;
using DORSANIA;
using DORSANIA.Attributes;
using DORSANIA.Controls;
using DORSANIA.Model;
using Applications.Chat.Models;

namespace Applications.Chat.Controls
{
    [ControlTemplate(@"
        <div class='.'>
            <ContentPresenter Content='{binding element=this,path=Author}' />
        </div>
    ")]
    partial class AuthorControl : LayoutControl
    {
        /// <summary>
        /// The private setter means only OnDataContextChanged assigns Author. Change notification
        /// lets the template binding refresh.
        /// </summary>
        [NotifyProperty]
        public partial ContactModel Author { get; private set; }
        public bool IsOptional { get; set; }


        /// <summary>
        /// Optional by default, so items without an author show nothing and need no lookup.
        /// </summary>
        public AuthorControl()
        {
            this.IsOptional = true;
        }
        protected override void OnPropertyChanged(string name)
        {
            base.OnPropertyChanged(name);

            // Only a DataContext change recomputes Author. Setting IsOptional afterwards has no
            // effect until the next DataContext change.
            if (name == "DataContext")
            {
                this.OnDataContextChanged();
            }
        }
        private void OnDataContextChanged()
        {
            string authorId;

            var headerModel = this.DataContext as ChatItemHeaderModel;
            if ( headerModel != null )
            {
              // A header with no BaseItem gives a null id rather than throwing.
              authorId = headerModel.Result.BaseItem?.Author;
            }
            else if (this.DataContext is ChatItemData)
            {
                authorId = (this.DataContext as ChatItemData).Author;
            }
            else if (this.DataContext is PublicationProperties)
            {
                authorId = (this.DataContext as PublicationProperties).Author;
            }
            else if (this.DataContext is SearchResult)
            {
                authorId = (this.DataContext as SearchResult).Author;
            }
            else if (this.DataContext is DetailPropertyModel)
            {
                // A null Value becomes "", not null. With IsOptional true, the lookup still runs,
                // as Lookup("").
                authorId = (this.DataContext as DetailPropertyModel).Value?.ToString() ?? "";
            }
            else if (this.DataContext is ColumnModel)
            {
                // Column models have no author, so they give null without the warning that
                // unsupported types log.
                authorId = null;
            }
            else if (this.DataContext != null)
            {
                this.Warning("W4436-18: data-context [" + this.DataContext?.ToString() + "] was not supported.");
                authorId = null;
            }
            else
            {
                authorId = null;
            }

            // For example, with a null id and IsOptional true, Author becomes null without a
            // lookup. With IsOptional false, Lookup(null) is called instead.
            if (authorId != null || !this.IsOptional)
            {
                this.Author =
                    ContactManager.Instance.Lookup(authorId);
            }
            else
            {
                this.Author = null;
            }

            this.Trace("W4344-10: DC := [" + this.DataContext?.ToString()
                + "] => " + authorId
                + " => [" + this.Author?.ToString()
                + "] " + this.IsOptional.ToString());
        }
    }
}
