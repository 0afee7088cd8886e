/*
 * Holds the registered conversion engines and attaches each one to the owning manager, so that
 * events an engine raises reach the manager's EngineEvent. Name lookups scan the list in order and
 * return the first engine whose Name matches exactly, case included, or null when none does.
 */
using System;
using System.Collections.Generic;

namespace PdfConverter.Engines
{
	public class PdfConverterEngineCollection : System.Collections.CollectionBase
	{
		internal PdfConverterEngineCollection(){}
		
		internal PdfConverterEngineManager EngineManager { get; set; }

		public int Add(IPdfConverterEngine item)
		{
			// EngineManager must already be set here, as the manager's constructor does, because
			// both the back-reference and the handler delegate come from it.
			item.EngineManager = EngineManager;
			item.EngineEvent += new EventHandler<PdfConverterEventArgs>(EngineManager.EngineEventHandler);
			return List.Add(item);
		}

		public void Remove(IPdfConverterEngine item)
		{
			// A new delegate to the same manager method compares equal, so this detaches the
			// handler that Add attached.
			item.EngineEvent -= new EventHandler<PdfConverterEventArgs>(EngineManager.EngineEventHandler);
			List.Remove(item);
		}

		public int IndexOf(IPdfConverterEngine item)
		{
			return List.IndexOf(item);
		}

		public bool Contains(IPdfConverterEngine item)
		{
			return List.Contains(item);
		}

		public bool Contains(string name)
		{
			return FindByName(name) != null;
		}

		public IPdfConverterEngine FindByName(string name)
		{
			foreach (IPdfConverterEngine engine in List)
			{
				if (engine.Name == name) return engine;
			}
			return null;
		}

		public IPdfConverterEngine this[int index]
		{
			get
			{
				return List[index] as IPdfConverterEngine;
			}
		}

		public IPdfConverterEngine this[string name]
		{
			get
			{
				return FindByName(name);
			}
		}
	}
}
