/*
 * Selects tab items by a tag string. Setting SelectedTag flags each item whose Tag matches it and
 * stores the match in SelectedItem. A change of SelectedItem then raises SelectionChanged.
 */
using System;
using CS2JS.DotNet;
using CS2JS.Attributes;

namespace DORSANIA.Model
{
	public partial class TabHeaderModel : ObservableObject
	{
		public ObservableCollection<TabItemModel> Items { get; private set; }

		[NotifyProperty]
		public partial String SelectedTag { get; set; }

		[NotifyProperty]
		public partial TabItemModel SelectedItem { get; private set; }
		
		public event EventHandler SelectionChanged;

		public TabHeaderModel()
		{
			Items = new ObservableCollection<TabItemModel>();
		}

		protected override void OnPropertyChanged(string name)
		{
			base.OnPropertyChanged(name);

			switch (name)
			{
				case "SelectedTag":
					UpdateSelected();
					break;

				case "SelectedItem":
					// Listeners get null instead of an EventArgs instance.
					if (SelectionChanged != null)
						SelectionChanged(this, null);
					break;
			}
		}

		void UpdateSelected()
		{
			TabItemModel selected = null;

			foreach (TabItemModel item in Items)
			{
				// With several matching items, all are flagged but the last one becomes
				// SelectedItem. With none, SelectedItem becomes null.
				item.IsSelected = (item.Tag == SelectedTag);
				if (item.IsSelected)
				{
					selected = item;
				}
			}
			// Setting the same tag again leaves SelectedItem unchanged, so SelectionChanged is not
			// raised.
			if (SelectedItem != selected)
			{
				SelectedItem = selected;
			}
		}
	}
}
