using System.Runtime.CompilerServices;
using QUASADEX.UI.Controls.Abstract;
using DORSANIA;
using DORSANIA.Controls;
using DORSANIA.Attributes;
using DORSANIA.Templates;
using CS2JS.JavaScript.HTML;
using Applications.Chat.Data;

namespace Applications.Chat.Controls
{
[ControlTemplate("working", @"
        <section class='.'>
            {CHAT.R.SearchResult.ProgressIndication}
        </section>        
    ")]
[ControlTemplate("show", @"
        <section class='.'>
            <div>
                <span>found </span>
                <span>
                    <ContentPresenter Content='{Result/Results/Count}' />
                </span>
                <span> records while searching for </span>
                <span>
                    <ContentPresenter Content='{SearchText}' />
                </span>
            </div>
            <div>
                <ItemsControl ItemsSource='{Result/Results}' />
            </div>
        </section>
    ")]
[DataTemplate(typeof(SearchResult), typeof(SearchResultDetailControl))]
internal partial class SearchResultControl: InteractiveControl
{

}

}
