using System;
using System.Collections;
using Microsoft.Office.Interop.Outlook;
using Outlook = Microsoft.Office.Interop.Outlook;


namespace WelveVex
{
	#region EventListenerClass

	/// <summary>
	/// Class to monitor for Outlook being closed
	/// </summary>
	public class EventListener
	{
		/// <summary>
		/// Only read after construction in the Close handlers; it is set to null once shutdown has
		/// run.
		/// </summary>
		private Microsoft.Office.Interop.Outlook.Application application;
		private Microsoft.Office.Interop.Outlook.Explorers explorers;
		private Microsoft.Office.Interop.Outlook.Inspectors inspectors;
		/// <summary>
		/// Holds the explorer, inspector and button wrappers so that they, and the events hooked on
		/// them, stay alive.
		/// </summary>
		private ArrayList eventSinks;

		public delegate void Shutdown();
		private Shutdown shutdownHandlerDelegate;

		/// <summary>
		/// Listens to the Close of every explorer and inspector, those open now and those opened
		/// later; an appointment's inspector also gets the availability bar.
		/// </summary>
		public EventListener(Microsoft.Office.Interop.Outlook.Application application, Shutdown shutdownHandler)
		{
			this.application = application;
			this.shutdownHandlerDelegate = shutdownHandler;
			eventSinks = new ArrayList();
			explorers = application.Explorers;
			inspectors = application.Inspectors;
			explorers.NewExplorer += new ExplorersEvents_NewExplorerEventHandler(Explorers_NewExplorer);
			inspectors.NewInspector += new InspectorsEvents_NewInspectorEventHandler(Inspectors_NewInspector);
			// Outlook collections are 1-based, so this runs from 1 to Count inclusive.
			for (int i = 1; i <= explorers.Count; i++)
			{
				Explorers_NewExplorer(explorers[i]);
			}
			for (int i = 1; i <= inspectors.Count; i++)
			{
				Inspectors_NewInspector(inspectors[i]);
			}
		}

		private void Explorers_NewExplorer(Explorer explorer)
		{
			((ExplorerEvents_10_Event)explorer).Close += new ExplorerEvents_10_CloseEventHandler(Explorer_Close);
			eventSinks.Add(explorer);
		}

		private void Inspectors_NewInspector(Inspector inspector)
		{
			((InspectorEvents_10_Event)inspector).Close += new InspectorEvents_10_CloseEventHandler(Inspector_Close);
			eventSinks.Add(inspector);
			if (inspector.CurrentItem is AppointmentItem)
			{
				OfficeUI.CreateInspectorMenu(inspector);
				Events.RegisterInspectorEvents(inspector);
				// Kept with the inspector so that its button goes on firing.
				eventSinks.Add(OfficeUI.InspectorButton);
			}
		}

		/// <summary>
		/// Called when the close event for an explorer is called
		/// </summary>
		public void Explorer_Close()
		{
			Log.Add("EventListener:Explorer_Close()",LogLevels.DetailedDebug);
			Log.Flush();
			int explorerCount = application.Explorers.Count;
			int inspectorCount = application.Inspectors.Count;
			// The closing explorer is still counted here, so at most one explorer and no inspector
			// means nothing else is left open.
			if ((explorerCount <= 1) && (inspectorCount == 0) ) 
			{
				HandleShutdown();
			}
		}

		public void Inspector_Close()
		{
			Log.Add("EventListener:Inspector_Close()",LogLevels.DetailedDebug);
			Log.Flush();
			int explorerCount = application.Explorers.Count;
			int inspectorCount = application.Inspectors.Count;
			// Same test as Explorer_Close, with the closing inspector still counted.
			if ((explorerCount == 0) && (inspectorCount <= 1) )
			{
				HandleShutdown();
			}
		}

		/// <summary>
		/// Does the work for the various close methods. Cleans up and issues the shutdown callback.
		/// </summary>
		private void HandleShutdown()
		{
			Log.Add("EventListener:HandleShutdown()",LogLevels.DetailedDebug);
			Log.Flush();

			// do cleanup work
			application = null;
			explorers = null;
			inspectors = null;

			eventSinks.Clear();
			eventSinks = null;

			// Collect and wait for finalizers so the released wrappers are freed before the
			// shutdown callback runs.
			System.GC.Collect();
			System.GC.WaitForPendingFinalizers();

			// cleanup done, so issue shutdown callback
			shutdownHandlerDelegate();
		}

	}
	#endregion
}
