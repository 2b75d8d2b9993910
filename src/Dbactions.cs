/*
 * Wraps one MySQL connection, the last built command and a data adapter in fields that all methods
 * share. Callers construct with selectors that pick a configured connection string, open the
 * connection and build a command before executing it, either for a row count or integer scalar, or
 * to fill a DataTable, then close to release all three.
 */
using System;
using System.Collections.Generic;
using System.Data;
using MySql.Data.MySqlClient;
using Torrinia.DataBase.DTO;

namespace Torrinia.DataBase
{
    public class DbActions
    {
        private MySqlCommand cmd;
        private MySqlConnection conn;
        private MySqlDataAdapter sda;
        private string dbConn=""; 
        
        /// <summary>
        /// Only tipoBanco 1 sets a connection string: tipoConexao 1 picks the production entry and
        /// any other value the homologation entry; other tipoBanco values leave it unset.
        /// </summary>
        public DbActions(int tipoConexao, int tipoBanco)
        {
            conn = new MySqlConnection();
            
            switch (tipoBanco)
            {
                case 1:
                if (tipoConexao == 1)
                    dbConn = System.Configuration.ConfigurationManager.ConnectionStrings["ConnectionMySqlProducao"].ConnectionString;
                else
                    dbConn = System.Configuration.ConfigurationManager.ConnectionStrings["ConnectionMySqlHomologacao"].ConnectionString;
                conn.ConnectionString = dbConn;
                break;
                
            }
        }

        /// <summary>
        /// Opens only from the Closed state, so a second call on an open connection does nothing.
        /// </summary>
        public void OpenConnection()
        {
            if (conn.State == System.Data.ConnectionState.Closed) 
            {
                conn.Open();
            }
        }

        /// <summary>
        /// Replaces any earlier command. tipoCommando 1 means stored procedure, 2 plain text, and
        /// other values keep the default type. A null list adds no parameters.
        /// </summary>
        public void BuildCommand(int tipoCommando,List<ParamDTO> listParametros, string query)
        {
            cmd = new MySqlCommand(query, conn);
            switch (tipoCommando)
            {
                case 1:
                    cmd.CommandType = System.Data.CommandType.StoredProcedure;
                    break;
                case 2:
                    cmd.CommandType = System.Data.CommandType.Text;
                    break;
            }
            if (listParametros != null)
            {
                foreach (ParamDTO param in listParametros)
                    cmd.Parameters.AddWithValue(param.NomeParametro, param.ValorParametro);
            }
            
        }

        /// <summary>
        /// opcao 1 returns affected rows. 2 returns the first cell as an int, with null or DBNull
        /// giving 0. Other values run nothing and return 0.
        /// </summary>
        public int ExecuteCommand(int opcao)
        {
            
                switch (opcao)
                {
                    case 1:
                        return cmd.ExecuteNonQuery();
                    case 2:
                        object valor = cmd.ExecuteScalar();
                        return Convert.IsDBNull(valor) ? 0 : Convert.ToInt32(valor);
                    default:
                        return 0;

                }
          
        }

        /// <summary>
        /// Fills the caller's table from the last built command. The adapter is kept so
        /// CloseConnection can dispose it.
        /// </summary>
        public void ExecuteCommand (ref DataTable dtDados)
        {
            sda = new MySqlDataAdapter(cmd);
            sda.Fill(dtDados);
        
        }

        /// <summary>
        /// Call last, since the connection, command and adapter are all disposed here.
        /// </summary>
        public void CloseConnection()
        {
            if (conn.State == System.Data.ConnectionState.Open)
                conn.Close();
            if (conn != null)
                conn.Dispose();
            if (cmd != null)
                cmd.Dispose();
            if (sda != null)
                sda.Dispose();
        }


    }
}
