/*
 * Reads and writes marker type definitions and recorded start/stop marker lists as
 * semicolon-delimited CSV through CsvFile, converting between files, DataTables and the two
 * collection types. When loading, it passes column type hints so CsvFile can parse IDs, colors,
 * keys and ticks into typed columns. It then checks the required columns and drops the rest before
 * the collection's FromDataTable runs. Saving goes through each collection's ToDataTable, which
 * for marker types validates and throws before CsvFile is called.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Windows.Forms;

namespace CynoVik
{
	internal static class MuHelper
	{



		/// <summary>Returns a collection of marker defintions.</summary>
		public static MuEventMarkerCollection LoadMarkerTypes(string csvFile)
		{
			return MuEventMarkerCollection.FromDataTable(LoadMarkerTypesAsDT(csvFile));
		}

		/// <summary>Overwrites any existing file. Will fail if marker definitions are invalid.</summary>
		public static void SaveMarkerTypes(string csvFile, MuEventMarkerCollection markerTypes)
		{
			CsvFile.SaveDataTable(markerTypes.ToDataTable(), csvFile, ";");
		}



		private static DataTable LoadMarkerTypesAsDT(string csvFile)
		{
			List<DataColumn> typehints = new List<DataColumn>();
			// UniqueName has no hint and is left to CsvFile's own parsing; the hinted types must
			// match the casts in MuEventMarkerCollection.FromDataTable, or loading throws there.
			typehints.Add(new DataColumn("UniqueID", typeof(Guid)));
			typehints.Add(new DataColumn("MarkerColor", typeof(ColorBGR)));
			typehints.Add(new DataColumn("DisplayColor", typeof(ColorBGR)));
			typehints.Add(new DataColumn("TriggerKey", typeof(int)));
			typehints.Add(new DataColumn("DefaultDurationTicks", typeof(long)));

			DataTable dt = CsvFile.LoadDataTable(csvFile, typehints, ";");

			dt.TableName = "Marker Types";

			// Required columns are checked before cleaning, and cleaning keeps exactly the six
			// columns FromDataTable can read.
			validateMinimalMarkerTypes(dt);
			MarkerTypes_CleanColumns(dt);

			return dt;
		}



		/// <summary>Loads a given semicolon delimited marker list, as recorded for each simulation run.</summary>
		public static MuStartStopMarkerCollection LoadMarkerCollection(string csvFile){
			return MuStartStopMarkerCollection.FromDataTable(LoadMarkerCollectionAsDT(csvFile));
		}

		/// <summary>Store a marker collection permanently</summary>
		public static void SaveMarkerCollection(string csvFile, MuStartStopMarkerCollection markers)
		{
			CsvFile.SaveDataTable(markers.ToDataTable(), csvFile, ";");
		}



		/// <summary>Loads semicolon delimited marker list, so markers can be understood in processing</summary>
		private static DataTable LoadMarkerCollectionAsDT(string csvFile)
		{
			//helps CSV parsing to typed DataTable
			List<DataColumn> typehints = new List<DataColumn>();
			// StopTimeTicks is hinted but not required, so a file with only start times still
			// loads, and its markers get a stop of 0.
			typehints.Add(new DataColumn("StartTimeTicks", typeof(long)));
			typehints.Add(new DataColumn("StopTimeTicks", typeof(long)));
			typehints.Add(new DataColumn("MarkerColor", typeof(ColorBGR)));

			DataTable dt = CsvFile.LoadDataTable(csvFile, typehints, ";");

			validateMinimalTicks(dt);
			MarkerList_CleanColumns(dt);

			return dt;
		}
		private static void validateMinimalMarkerTypes(DataTable dtTypes)
		{
			//assert at least these fields to be there
			if (!dtTypes.Columns.Contains("UniqueName"))
			{
				throw new ArgumentException("Marker Types: no UniqueName column.");
			}
			if (!dtTypes.Columns.Contains("MarkerColor"))
			{
				throw new ArgumentException("Marker Types: No definition for trigger colors.");
			}
		}

		private static void validateMinimalTicks(DataTable dtTicks)
		{
			//assert at least these fields to be there
			if (!dtTicks.Columns.Contains("StartTimeTicks"))
			{
				throw new ArgumentException(dtTicks.TableName + ": No StartTimeTicks column.");
			}
			if (!dtTicks.Columns.Contains("MarkerColor"))
			{
				throw new ArgumentException(dtTicks.TableName + ": No color code information.");
			}
		}

		private static void MarkerTypes_CleanColumns(DataTable dtTypes)
		{
			// Kill all columns unnecessary here.
			List<DataColumn> columnsToBeRemoved = new List<DataColumn>();

			// Columns are collected first and removed afterwards, because removing from Columns
			// inside this foreach would change the collection under its enumerator.
			foreach (DataColumn column in dtTypes.Columns)
			{
				string n = column.ColumnName;
				if (n != "MarkerColor" && n != "UniqueName" && n != "UniqueID" && n != "DisplayColor" && n != "TriggerKey" && n != "DefaultDurationTicks")
				{
					columnsToBeRemoved.Add(column);
				}
			}
			foreach (DataColumn column in columnsToBeRemoved)
			{
				dtTypes.Columns.Remove(column);
			}
		}

		private static void MarkerList_CleanColumns(DataTable dtMarkers)
		{
			// Kill all columns unnecessary here.
			List<DataColumn> columnsToBeRemoved = new List<DataColumn>();

			foreach (DataColumn column in dtMarkers.Columns)
			{
				string n = column.ColumnName;

				switch (n)
				{
					// A UniqueName column is kept under the name REF_UniqueName, so it passes the
					// filter below.
					case "UniqueName":
						column.ColumnName = "REF_UniqueName";
						n = column.ColumnName;
						break;
				}
				
				if (n != "StartTimeTicks" && n != "MarkerColor" && n != "StopTimeTicks" && n != "REF_UniqueName")
				{
					columnsToBeRemoved.Add(column);
				}
			}

			foreach (DataColumn column in columnsToBeRemoved)
			{
				dtMarkers.Columns.Remove(column);
			}
		}

		/// <summary>
		/// Linear search that stops at the first equal entry; an empty array gives false.
		/// </summary>
		private static bool contains(string[] strings, string value)
		{
			bool m = false;
			for (int u = 0; u < strings.Length && !m; u++)
				if (strings[u] == value)
					m = true;
			return m;
		}


	}
}
