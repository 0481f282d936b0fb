/*
 * Turns a date-time string held in Value into display text for a ContentPresenter bound to the
 * protected Content property. When Value changes, the string is parsed with Utility.ParseDateTime.
 * For years after 2000 it is rendered as day.month.year and/or hour:minute with two-digit padding;
 * otherwise Content becomes null. ExcludeDate and IncludeTime are only read during that update, so
 * changing them alone does not refresh the text.
 */
using CS2JS.Attributes;
using CS2JS.JavaScript; // for ParseDateTime
using CS2JS.JavaScript.HTML;
using DORSANIA.Attributes;
using DORSANIA.Templates;

namespace DORSANIA.Controls
{
    [ControlTemplate(@"
        <span class='TimePresenterControl'>
            <ContentPresenter Content='{binding path=Content,element=this}' />
        </span>
    ")]
    public partial class TimePresenterControl : LayoutControl
    {
        /// <summary>
        /// Specifies the content to present.
        /// </summary>
        [NotifyProperty]
        protected partial object Content { get; private set; }

        /// <summary>
        /// Specifies the content to present.
        /// </summary>
        [NotifyProperty]
        public partial object Value { get; private set; }

        [NotifyProperty]
        public partial bool ExcludeDate { get; set; }

        [NotifyProperty]
        public partial bool IncludeTime { get; set; }

        /// <summary>
        /// Run when properties change.
        /// </summary>
        /// <param name="name"></param>
        protected override void OnPropertyChanged(string name)
        {
            base.OnPropertyChanged(name);

            // act on change..
            if (name == "Value")
            {
                UpdateContent();
            }
            else if (name == "ExcludeDate" || name == "IncludeTime")
            {
            }
        }

        /// <summary>
        /// Update the content of the control.
        /// </summary>
        private void UpdateContent()
        {
            // obtain date..
            var date = (string) Value;
            // Only years above 2000 are formatted; 2000 and earlier yield null Content instead of
            // text.
            var dateTime = Utility.ParseDateTime(date);

            // cross our fingers...
            if (2000 < dateTime.getFullYear())
            {
                string text = "";

                if (ExcludeDate == false)
                {
                    // getMonth is zero-based in JavaScript dates, hence the 1 +: day 5 with month
                    // index 2 gives "05.03." followed by the four-digit year.
                    text = PadTimeElement(dateTime.getDate()) + "."
                         + PadTimeElement(1 + dateTime.getMonth()) + "."
                         + dateTime.getFullYear();
                }

                if (IncludeTime == true)
                {
                    // The space is added only after a date part. With ExcludeDate true the text is
                    // just "HH:mm", or an empty string, not null, if IncludeTime is false too.
                    if (0 < text.Length) { text += " "; }
                    text += PadTimeElement(dateTime.getHours()) + ":"
                          + PadTimeElement(dateTime.getMinutes());
                }

                Content = text;
            }
            else
            {
                Content = null;
            }
        }

        /// <summary>
        /// Left-pads with zeros to at least two characters: 7 becomes "07", while 12 or longer
        /// values stay unchanged.
        /// </summary>
        private string PadTimeElement(int value)
        {
            string text = value.ToString() ?? "";
            while (text.Length < 2)
            {
                text = "0" + text;
            }
            return text;
        }
    }
}
