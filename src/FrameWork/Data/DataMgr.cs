using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using LitJson;
using SqlCipher4Unity3D;
using UnityEngine;

namespace FrameWork.Data
{
    /// <summary>
    /// The local database, GameData.db in persistentDataPath. Every SqlData class is a table. Only when
    /// the file is new are the DefineDefault() rows and the static rows of Resources Data/Seed written;
    /// later runs read what was saved.
    /// </summary>
    public class DataMgr : Singleton<DataMgr>
    {
        private SQLiteConnection m_connection;
        private Dictionary<Type, object> m_services = new Dictionary<Type, object>();

        public AsyncLoadProcess Init(AsyncLoadProcess process)
        {
            process.IsDone = false;
            string path = Path.Combine(Application.persistentDataPath, "GameData.db");
            bool firstRun = !File.Exists(path);
            m_connection?.Close();
            m_connection = new SQLiteConnection(path, ConstKey.sqlPassword, SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create);
            m_services.Clear();
            JsonData seed = firstRun ? JsonMapper.ToObject(Resources.Load<TextAsset>("Data/Seed").text) : null;
            foreach (Type type in typeof(SqlData).Assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(SqlData))))
            {
                m_connection.CreateTable(type, CreateFlags.ImplicitPK | CreateFlags.AutoIncPK);
                if (!firstRun)
                    continue;
                IEnumerable rows = type.GetMethod("DefineDefault")?.Invoke(null, null) as IEnumerable;
                if (rows != null)
                    m_connection.InsertAll(rows);
                if (seed.ContainsKey(type.Name))
                    m_connection.InsertAll((IEnumerable)JsonMapper.ToObject(seed[type.Name].ToJson(), type.MakeArrayType()));
            }
            GameDebug.Log((firstRun ? "新建数据库 " : "读取数据库 ") + path);
            process.SetComplete();
            return process;
        }

        public SqlService<T> GetSqlService<T>() where T : SqlData, new()
        {
            object service;
            if (!m_services.TryGetValue(typeof(T), out service))
            {
                service = new SqlService<T>(m_connection);
                m_services.Add(typeof(T), service);
            }
            return (SqlService<T>)service;
        }

        public void ClearData<T>() where T : SqlData
        {
            m_services.Remove(typeof(T));
        }
    }

    /// <summary>
    /// Rows of one table; values in a where go to SQLite as parameters.
    /// </summary>
    public class SqlService<T> where T : SqlData, new()
    {
        private SQLiteConnection m_connection;

        public SqlService(SQLiteConnection connection)
        {
            m_connection = connection;
        }

        /// <summary>
        /// A null where gives every row.
        /// </summary>
        public List<T> WhereList(Expression<Func<T, bool>> where)
        {
            var table = m_connection.Table<T>();
            return (where == null ? table : table.Where(where)).ToList();
        }

        public void Insert(T data)
        {
            m_connection.Insert(data);
        }

        public void Update(T data)
        {
            m_connection.Update(data);
        }
    }
}
