// Stand-in for SQLiteUnityKit, handing on to Microsoft.Data.Sqlite: a database file in the
// StreamingAssets folder, queried into rows of boxed values (INTEGER as int, REAL as double, TEXT as
// string).
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Data.Sqlite;
using UnityEngine;

namespace SQLiteUnityKit
{
	public class DataRow : Dictionary<string, object>
	{
		public new object this[string column]
		{
			get { object v; return TryGetValue(column, out v) ? v : null; }
			set { base[column] = value; }
		}
	}

	public class DataTable
	{
		public List<DataRow> Rows { get; set; } = new List<DataRow>();
	}

	public class SqliteDatabase
	{
		readonly string path;

		public SqliteDatabase(string dbName)
		{
			path = Path.Combine(Application.streamingAssetsPath, dbName);
		}

		public DataTable ExecuteQuery(string query)
		{
			DataTable table = new DataTable();
			using (SqliteConnection connection = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = path, Mode = SqliteOpenMode.ReadOnly }.ToString()))
			{
				connection.Open();
				using (SqliteCommand command = connection.CreateCommand())
				{
					command.CommandText = query;
					using (SqliteDataReader reader = command.ExecuteReader())
					{
						while (reader.Read())
						{
							DataRow row = new DataRow();
							for (int i = 0; i < reader.FieldCount; i++)
							{
								object v = reader.GetValue(i);
								row[reader.GetName(i)] = v is long l ? (object)(int)l : v is DBNull ? null : v;
							}
							table.Rows.Add(row);
						}
					}
				}
			}
			return table;
		}
	}
}
