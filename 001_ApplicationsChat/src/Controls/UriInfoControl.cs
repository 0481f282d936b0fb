/*
 * Shows a preview of a link in one of three template states: a loading indication while "working",
 * a card in "show" with the site name, image, title and description, or the Error text in
 * "failed". Most card fields bind through Result, while the image binds to ImageURI on the control
 * itself. The card's root element names OnClick as its click handler and is marked
 * contenteditable='false', so it cannot be edited when placed inside editable content.
 */
using DORSANIA;
using DORSANIA.Attributes;
using DORSANIA.Controls;
using DORSANIA.Templates;
using QUASADEX.UI.Controls;
using QUASADEX.UI.Controls.Abstract;
using Applications.Chat.Data;
using Applications.Chat.Models;



namespace Applications.Chat.Controls
{
    [ControlTemplate("working", @"
        <div class='.'>
            {DORSANIA.R.Table.Loading.Indication}
        </div>
    ")]
    [ControlTemplate("show", @"
        <div class='.' onclick='OnClick' contenteditable='false'>
            <div class='UriInfoDetails'>
                <div class='UriSiteName' user-uri='{Result/SiteURI}'>
                    <ContentPresenter Content='{Result/SiteName}' />
                </div>
                <!-- <img class='UriInfoImage' src='{Result/ImageURI}' /> -->
                <img class='UriInfoImage' src='{ImageURI}' />
                <div class='UriInfoTitle'>
                    <ContentPresenter Content='{Result/Title}' />
                </div>
                <div class='UriInfoDescription'>
                    <ContentPresenter Content='{Result/Description}' />
                </div>
            </div>
        </div>
    ")]
    [ControlTemplate("failed", @"
        <div class='.'>
            <ContentPresenter Content='{Error}' />
        </div>
    ")]
    partial class UriInfoControl
		: InteractiveControl
    {

		public UriInfoControl()
            : base()
        {
		}





		/// <summary>
		/// The root div of the "show" template names this method in its onclick attribute, so it
		/// runs when the rendered card is clicked; renaming it means updating that template too.
		/// </summary>
		protected void OnClick()
		{

		}








        void __init()
        {

		}
	}
}
