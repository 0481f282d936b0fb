/*
 * Parses the Content string into a template element and reads its top-level meta headers for a
 * decorator type, component names and context values. It also scans two levels deep for
 * ComponentBindings elements. Named components load through callbacks, and a pending counter holds
 * the state at componentloading until the last callback marks it parsed and invalidates. Render
 * then copies the template content into Parent through ResourceManager, writes data- attributes,
 * applies the decoration manager and calls RenderingReady. Setting Content resets the state, so
 * the next render parses again.
 */
using CS2JS;
using CS2JS.Attributes;
using CS2JS.JavaScript;
using CS2JS.JavaScript.HTML;
using DORSANIA.Attributes;
using DORSANIA.Interfaces;

namespace DORSANIA.Controls
{
	/// <summary>This control will inject external HTML content i.e.
	/// HTML files that are not part of the client binary.</summary>
	public partial class HtmlContentControl : LayoutControl, ITranslateURI
	{
		/// <summary>
		/// initial means not yet parsed, parsed means ready to copy, componentloading means waiting
		/// for load callbacks, and empty means there is nothing to render.
		/// </summary>
		enum State { initial, parsed, componentloading, empty }


		private HTMLTemplateElement _content;

		private System.Collections.Generic.List<string> _componentnames;

		/// <summary>
		/// Type name from the decorator meta header; null selects
		/// ResourceManager.DefaultContentDecor.
		/// </summary>
		private string _decortypename;

		private string _publicationidentifier;

		private string _datacontexturi;

		private State _state;

		// Count components that are yet pending;
		private int _pcc;

		private string _originalgenerator;


		/// <summary> Callback - report completion of rendering process. </summary>
		public System.Action RenderingReady;


		/// <summary> Decoration process for control content objects. </summary>
		[NotifyProperty]
		protected partial DecorationManager Decor { get; set; }

		/// <summary> Shall CSS (framework+component+system) be left out? </summary>
		public bool DisableResources { get; set; }



		/// <summary>HTML content loaded as string.</summary>
		[NotifyProperty]
		public partial string Content { get; set; }

		/// <summary>If true, the context attributes read from the meta header tags
		/// are set on the parent element.</summary>
		public bool EnableContextAttributes { get; set; }

		[NotifyProperty]
		public partial string BaseURI { get; set; }



		public HtmlContentControl()
		{
			this.EnableContextAttributes = true;
			this._state = State.initial;
			this._componentnames = new System.Collections.Generic.List<string>();
		}




		/// <summary>Source content is supplied to the control and it will be added 
		/// to the DOM:</summary>
		protected override void Render()
		{
			DecorationManager dm;
			ResourceCopyParameters p = null;

			// Parsing may go straight to parsed, so a single render can both parse and copy. With
			// components pending, nothing is copied until OnComponentLoaded invalidates.
			if (_state == State.initial)
			{
				AnalyzeContent();
			}

			if (_state == State.parsed)
			{
				if (_content != null)
				{
					// Without BaseURI no translator is passed, and TranslateURI is not used.
					if (! Utility.IsEmptyString(BaseURI))
					{
						p = new ResourceCopyParameters();
						p.UriTranslator = this;
					}
					ResourceManager.CopyResource(Parent, _content.content, this.DisableResources, p);
				}
				if (EnableContextAttributes)
				{
					AssociateContextAttributes();
				}
				// Can be null when the named type is not a DecorationManager, and then decoration
				// is skipped.
				if ((dm = ValidateDecorationManager()) != null)
				{
					dm.ApplyTo(Parent);
				}
				if (this.RenderingReady!=null)
				{
					this.Trace("report rendering completed ...");
					this.RenderingReady();
				}
			}
		}



		protected override void OnPropertyChanged(string name)
		{
			base.OnPropertyChanged(name);

			if (name == "Content")
			{
				// Forces AnalyzeContent on the next render.
				SetState(State.initial);
				Invalidate();
			}
			else if (name == "BaseURI")
			{
				this.Trace("BaseURI := " + BaseURI + " ...");
			}
		}


		// Called by Resource Manager; implement this to control URL
		// translation process.
		public string TranslateURI(string argument)
		{
			string ret;
			// Joins BaseURI as-is: "docs/" with "img/a.png" gives "docs/img/a.png", while
			// "/img/a.png" is returned unchanged.
			if (!argument.StartsWith("/"))
			{
				ret = BaseURI + argument;
			}
			else
			{
				ret = argument;
			}
			return ret;
		}



		/// <summary>Invoked by decoration manager after completion; can be overridden
		/// e.g. to remove spinner content. </summary>
		protected virtual void OnDecorationCompleted()
		{
		}




		private void SetState(State snew)
		{
			// Only assigns the field; no notification or rerender follows.
			if (_state != snew)
			{
				_state = snew;
			}
		}



		private void AnalyzeContent()
		{
			Element template;
			Document doc;

			string s = null;
			try
			{
				s = Content;
				if (Utility.IsEmptyString(s))
				{
					SetState(State.empty);
					return;
				}
			}
			catch (System.Exception ex)
			{
				// A failure while reading Content is logged and treated as empty.
				Warning("W2961-10: unable to load [" + Content + "]: " + ex);
				SetState(State.empty);
				return;
			}

			doc = Parent.ownerDocument;
			template = doc.createElement("template");

			// Clears everything from the previous parse so values from older content do not carry
			// over. Decor is reset only if that content named a decorator, so a default decor is
			// kept.
			_content = null;
			_pcc = 0;
			_componentnames.Clear();
			_publicationidentifier = null;
			_datacontexturi = null;
			_originalgenerator = null;
			if (_decortypename != null)
			{
				_decortypename = null;
				this.Decor = null;
			}
			// Markup assigned to a template element is parsed into its content fragment rather
			// than into the live document.
			template.innerHTML = s;

			_content = (HTMLTemplateElement)template;

			ProcessMetaHeaders();
			// Depth 2 examines children and grandchildren of the fragment; a ComponentBindings
			// element's own descendants are not searched.
			SearchComponentBindings(_content.content, 2);

			// Each listed name counts as one pending load, duplicates included.
			foreach (var cn in _componentnames)
			{
				_pcc++;
				Utility.LoadComponent(cn, OnComponentLoaded);
			}


			if (_pcc > 0)
			{
				SetState(State.componentloading);
			}
			else if (_content != null)
			{
				SetState(State.parsed);
			}
			else
			{
				SetState(State.empty);
			}
		}


		private void AssociateContextAttributes()
		{
			if (!Utility.IsEmptyString(_publicationidentifier))
			{
				Parent.setAttribute("data-pubid", _publicationidentifier);
			}
			if (!Utility.IsEmptyString(_datacontexturi))
			{
				Parent.setAttribute("data-context-uri", _datacontexturi);
			}
			if (!Utility.IsEmptyString(_originalgenerator))
			{
				Parent.setAttribute("data-original-generator", _originalgenerator);
			}
		}



		// Searching for content decorator and further meta headers.
		private void ProcessMetaHeaders()
		{
			HTMLElement e;
			// Only top-level nodes are checked; HTML element nodeName is uppercase, hence "META".
			for (Node n = _content.content.firstChild; n != null; n = n.nextSibling)
			{
				if (n.nodeType == NodeType.Element)
				{
					if (n.nodeName == "META")
					{
						e = (HTMLElement)n;
						var name = e.getAttribute("name");
						var content = e.getAttribute("content");
						switch (name)
						{
							case "cs2js:decorator":
								{
									_decortypename = content;
									// Clearing Decor makes ValidateDecorationManager instantiate
									// the named type.
									this.Decor = null;
									break;
								}

							case "cs2js:component-reference":
								{
									_componentnames.Add(content);
									break;
								}

							case "quasadex:publication:identifier":
								{
									_publicationidentifier = content;
									break;
								}

							case "quasadex:data-context-uri":
								{
									_datacontexturi = content;
									break;
								}

							case "generator":
								{
									_originalgenerator = content;
									break;
								}
						}
					}
				}
			}
		}



		private void SearchComponentBindings(Node e, int maxdepth)
		{
			HTMLElement he;

			var n = e.firstChild;
			if (maxdepth > 0)
			{
				for (; n != null; n = n.nextSibling)
				{
					if (n.nodeType == NodeType.Element)
					{
						he = (HTMLElement)n;
						if (he.HasClassName("ComponentBindings"))
						{
							foreach (var cn in Utility.SplitIdentifierList(he.getAttribute("componentnames")))
							{
								_componentnames.Add(cn);
							}
						}
						else
						{
							SearchComponentBindings(he, maxdepth - 1);
						}
					}
				}
			}
		}




		private void OnComponentLoaded()
		{
			// If Content changed meanwhile, the state is initial and not componentloading, so the
			// finished loads trigger no render.
			_pcc--;
			if (_pcc == 0)
			{
				if (_state == State.componentloading)
				{
					SetState(State.parsed);
					Invalidate();
				}
			}
		}


		private DecorationManager ValidateDecorationManager()
		{
			// Decor is cached and resolved again only after it is cleared.
			if (this.Decor == null)
			{
				if (_decortypename == null)
				{
					this.Decor = ResourceManager.DefaultContentDecor;
				}
				else
				{
					System.Type t;
					object o;

					t = Utility.FindType(_decortypename);

					if (t != null)
					{
						o = System.Activator.CreateInstance(t);
						if (o is DecorationManager)
						{
							this.Decor = (DecorationManager )o;
						}
						else
						{
							// Decor stays null, so the lookup and this warning repeat on the next
							// render.
							Warning("W3200-07: decoration manager argument [" + o + "] was not accepted.");
						}
					}
					else
					{
						Warning("W2133-07: specified decoration manager [" + _decortypename + "] was not found, using default.");
						Decor = ResourceManager.DefaultContentDecor;
					}
				}
			}

			return this.Decor;
		}

	}
}
