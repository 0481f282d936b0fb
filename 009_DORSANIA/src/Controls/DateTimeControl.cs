/*
 * Formats Value as day.month.year text, with hours:minutes added when IncludeTime is set, and
 * stores it in Content, which the template shows inside a span. Each change of Value redoes the
 * formatting, and a blank or early-dated value clears Content.
 */
using CS2JS;
using CS2JS.Attributes;
using CS2JS.JavaScript;
using CS2JS.JavaScript.HTML;
using CS2JS.JavaScript.SVG;
using DORSANIA.Attributes;

namespace DORSANIA.Controls
{
	[ControlTemplate(@"
        <span class='.'>
            <ContentPresenter Content='{binding path=Content,element=this}' />
        </span>
    ")]
	public partial class DateTimeControl : LayoutControl
	{
		[NotifyProperty]
		protected partial object Content { get; private set; }

		[NotifyProperty]
		public partial object Value { get; private set; }

		[NotifyProperty]
		public partial bool ExcludeDate { get; set; }

		[NotifyProperty]
		public partial bool IncludeTime { get; set; }


		public DateTimeControl()
		{

		}


		/// <remarks>On Value modification the date and time are converted
		/// into the displayed text.</remarks>
		protected override void OnPropertyChanged(string name)
		{
			base.OnPropertyChanged(name);

			// Only a change of Value reformats the text, so a change of ExcludeDate or IncludeTime
			// shows up the next time Value changes.
			if (name == "Value")
			{
				UpdateContent();
			}
			else if (name == "ExcludeDate" || name == "IncludeTime")
			{
			}
		}


		private void UpdateContent()
		{
			Date jsd;
			string text = "";
			string s = Value?.ToString() ?? "";

			if (Utility.IsEmptyString(s))
			{
				this.Content = null;
			}

			else
			{
				jsd = Utility.ParseDateTime(s);
				// A parsed year of 1900 or earlier yields no text and clears Content.
				if (1900 < jsd.getFullYear())
				{
					if (!ExcludeDate)
					{
						// getMonth is zero-based, hence the +1; 5 March 2021 14:07 with
						// IncludeTime gives "05.03.2021 14:07".
						text = PadTimeElement(jsd.getDate()) + "." + PadTimeElement(1 + jsd.getMonth()) + "." + jsd.getFullYear().ToString();
					}

					if (this.IncludeTime)
					{
						if (0 < text.Length)
						{
							text += " ";
						}

						text = text + PadTimeElement(jsd.getHours()) + ":" + PadTimeElement(jsd.getMinutes());
					}

					this.Content = text;
				}

				else
				{
					Content = null;
				}
			}
		}


		private string PadTimeElement(int value)
		{
			string s = value.ToString();
			// Prefixes zeros until the text has at least two characters, so 7 gives "07" and 12
			// stays "12".
			for (; s.Length < 2; s = "0" + s) ;
			return s;
		}



	}
}
