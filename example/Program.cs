/*
 * Creates the pessoa table if missing, inserts every argument after args[0] as a name, prints the
 * count and each stored name, then closes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Torrinia.DataBase;
using Torrinia.DataBase.DTO;

DbActions db = new DbActions(int.Parse(args[0]), 1);
db.OpenConnection();
db.BuildCommand(2, null, "CREATE TABLE IF NOT EXISTS pessoa (nome VARCHAR(50))");
db.ExecuteCommand(1);
// Starts at 1 because args[0] is parsed as the first DbActions argument, not a name.
for (int i = 1; i < args.Length; i++)
{
    db.BuildCommand(2, new List<ParamDTO> { new ParamDTO { NomeParametro = "@nome", ValorParametro = args[i] } }, "INSERT INTO pessoa (nome) VALUES (@nome)");
    Console.WriteLine("Inserted " + args[i] + ": " + db.ExecuteCommand(1) + " row(s)");
}
db.BuildCommand(2, null, "SELECT COUNT(*) FROM pessoa");
Console.WriteLine("Count: " + db.ExecuteCommand(2));
DataTable dados = new DataTable();
db.BuildCommand(2, null, "SELECT nome FROM pessoa");
db.ExecuteCommand(ref dados);
foreach (DataRow linha in dados.Rows)
    Console.WriteLine(linha["nome"]);
db.CloseConnection();
