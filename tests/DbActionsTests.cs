/*
 * Runs against a live database server, checking that the first DbActions argument picks the
 * database and that second argument 2 makes opening fail. It also checks that text commands and a
 * stored procedure run on one open connection, with ExecuteCommand's integer choosing how a result
 * comes back.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Torrinia.DataBase.DTO;
using Xunit;

namespace Torrinia.DataBase.Tests
{
    public class DbActionsTests
    {
        [Theory]
        [InlineData(1, "torrinia")]
        [InlineData(2, "torrinia_homologacao")]
        public void TipoConexaoEscolheOBancoEFechaDeVez(int tipoConexao, string banco)
        {
            // No OpenConnection call comes before the query. After CloseConnection, reopening is
            // expected to throw.
            DbActions db = new DbActions(tipoConexao, 1);
            DataTable dados = new DataTable();
            db.BuildCommand(2, null, "SELECT DATABASE()");
            db.ExecuteCommand(ref dados);
            Assert.Equal(banco, dados.Rows[0][0]);
            db.CloseConnection();
            Assert.Throws<InvalidOperationException>(() => db.OpenConnection());
        }

        [Fact]
        public void TipoBancoDesconhecidoNaoAbre()
        {
            Assert.ThrowsAny<Exception>(() => new DbActions(1, 2).OpenConnection());
        }

        [Fact]
        public void ComandosNumaConexaoAberta()
        {
            DbActions db = new DbActions(1, 1);
            db.OpenConnection();
            // A second open on an already open connection is expected not to throw.
            db.OpenConnection();
            db.BuildCommand(2, null, "CREATE TEMPORARY TABLE t (nome VARCHAR(9), valor INT)");
            db.ExecuteCommand(1);
            db.BuildCommand(2, new List<ParamDTO> { new ParamDTO { NomeParametro = "@nome", ValorParametro = "Ana" }, new ParamDTO { NomeParametro = "@valor", ValorParametro = DBNull.Value } }, "INSERT INTO t VALUES (@nome, @valor)");
            Assert.Equal(1, db.ExecuteCommand(1));
            db.BuildCommand(2, null, "SELECT valor FROM t");
            // The only row holds NULL in valor, and mode 2 is expected to return 0.
            Assert.Equal(0, db.ExecuteCommand(2));
            db.BuildCommand(2, null, "CREATE OR REPLACE PROCEDURE inserir(nome VARCHAR(9), valor INT) INSERT INTO t VALUES (nome, valor)");
            db.ExecuteCommand(1);
            // Kind 1 names the procedure, and the parameters are listed in the reverse of its
            // declared order.
            db.BuildCommand(1, new List<ParamDTO> { new ParamDTO { NomeParametro = "@valor", ValorParametro = 7 }, new ParamDTO { NomeParametro = "@nome", ValorParametro = "Bia" } }, "inserir");
            Assert.Equal(1, db.ExecuteCommand(1));
            db.BuildCommand(2, null, "SELECT SUM(valor) FROM t");
            // SUM skips the NULL row, so the total is Bia's 7.
            Assert.Equal(7, db.ExecuteCommand(2));
            db.BuildCommand(2, null, "DELETE FROM t");
            Assert.Equal(0, db.ExecuteCommand(3));
            DataTable dados = new DataTable();
            db.BuildCommand(2, null, "SELECT nome FROM t");
            db.ExecuteCommand(ref dados);
            // Both rows are expected to remain, so mode 3 is not expected to have removed them.
            Assert.Equal(2, dados.Rows.Count);
            db.CloseConnection();
        }
    }
}
