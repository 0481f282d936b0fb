/*
 * Read-only property view of an object given at construction. The record is made current
 * immediately, its runtime type defines the columns, and both load and save throw. A non-empty
 * ColumnFilter limits rendering to the listed names, otherwise the base rule applies. Property
 * models with a null value are rejected.
 */
using DORSANIA;
using CS2JS;
using Applications.Chat.Data;
using Applications.Chat.Models.Abstract;
using QUASADEX.Commands.Database;
using QUASADEX.Commands.Workspace;
using QUASADEX.UI.Models.Abstract;
using DORSANIA.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using JavaScript = CS2JS.JavaScript;

namespace Applications.Chat.Models
{
	class RecordViewModel : PropertiesModel
	{
		public Object Record
		{
			get;
			set;
		}

		protected override bool HasInstanceKey
		{
			get { return true; }
		}
		
		/// <summary>
		/// Needs a non-null Record. Assigning Record later changes this type but not the current
		/// record, since the setter does not call SetRecordReceived.
		/// </summary>
		protected override Type RecordType
		{
			get { return this.Record.GetType(); }
		}

		public List<String> ColumnFilter
		{
			get;
		}
		
		public RecordViewModel( object record )
		{
			this.Record = record;
			this.ColumnFilter = new List<string>();
			// The record is made current here, so the view has data without any load.
			this.SetRecordReceived( record );
		}

		/// <summary>
		/// The record is given at construction, so it is never loaded nor saved.
		/// </summary>
		protected override object CreateLoadCommand()
		{
			throw new NotSupportedException();
		}

		protected override object CreateSaveCommand(bool creating)
		{
			throw new NotSupportedException();
		}

		protected override void OnPropertyChanged(string name)
		{
			base.OnPropertyChanged(name);
			
			switch( name )
			{
				case "Current":
				case "Descriptor":
					this.Trace( name + " := " + JavaScript.Utility.ReadObjectProperty( this, name ) );
					break;
			}
		}
		
		protected override bool ShouldRenderColumn(ColumnDescriptor c)
		{
			bool rv;

			// For example, a filter of {"Name"} renders only the Name column whatever the base
			// rule says.
			if (0 < ColumnFilter.Count)
			{
				rv = ColumnFilter.Contains( c.Name );
			}
			else
			{
				rv = base.ShouldRenderColumn(c);
			}
			return rv;
		} // ShouldRenderColumn

		protected override bool OnPropertyModelCreated(DetailPropertyModel model)
		{
			return model.Value != null;
		} // OnPropertyModelCreated
		

	} // RecordViewModel
} // Applications.Chat.Models
