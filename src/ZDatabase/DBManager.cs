using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Data.Sqlite;

namespace ZDatabase
{
	/// <summary>
	/// One SQLite file under Application.persistentDataPath, open from construction until Close.
	/// Values always go in as parameters $0, $1, ... in the order given. Between BeginTransaction
	/// and Commit every command joins the open transaction.
	/// </summary>
	public class DBManager
	{
		public readonly string path;
		SqliteConnection connection;
		SqliteTransaction transaction;

		public DBManager(string fileName)
		{
			Directory.CreateDirectory(UnityEngine.Application.persistentDataPath);
			path = Path.Combine(UnityEngine.Application.persistentDataPath, fileName);
			connection = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = path, Pooling = false }.ToString());
			connection.Open();
		}

		public void BeginTransaction()
		{
			if (transaction == null) transaction = connection.BeginTransaction();
		}

		public void Commit()
		{
			if (transaction == null) return;
			transaction.Commit();
			transaction.Dispose();
			transaction = null;
		}

		/// <summary>
		/// An open transaction is rolled back.
		/// </summary>
		public void Close()
		{
			if (transaction != null) transaction.Dispose();
			transaction = null;
			connection.Dispose();
		}

		public int Execute(string sql, params object[] values)
		{
			using (var command = Command(sql, values))
			{
				return command.ExecuteNonQuery();
			}
		}

		public List<T> Query<T>(string sql, Func<SqliteDataReader, T> read, params object[] values)
		{
			var list = new List<T>();
			using (var command = Command(sql, values))
			using (var reader = command.ExecuteReader())
			{
				while (reader.Read()) list.Add(read(reader));
			}
			return list;
		}

		SqliteCommand Command(string sql, object[] values)
		{
			var command = connection.CreateCommand();
			command.CommandText = sql;
			command.Transaction = transaction;
			for (int i = 0; i < values.Length; i++)
			{
				command.Parameters.AddWithValue("$" + i, values[i] ?? DBNull.Value);
			}
			return command;
		}
	}
}
