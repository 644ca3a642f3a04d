/*
 * Runs the package routines against a local PostgreSQL database inside one transaction per test.
 * xUnit builds a new instance for each test, so each test gets its own connection and transaction,
 * and Dispose closes the connection without committing.
 */
#:package xunit.v3@3.2.2
#:package Npgsql@10.0.3
#:project ../src
#:property PublishAot=false
using Dalrazo.Bd;
using Npgsql;
using Xunit;

public class Ggobser_tch_pkg_tests : IDisposable
{
  readonly NpgsqlConnection conexion = new("Host=/var/run/postgresql;Database=postgres");
  readonly NpgsqlTransaction transaccion;

  public Ggobser_tch_pkg_tests()
  {
    AppContext.SetSwitch("Npgsql.EnableStoredProcedureCompatMode", true);
    conexion.Open();
    transaccion = conexion.BeginTransaction();
  }

  public void Dispose() => conexion.Close();

  [Fact]
  public void DAME_EMPOBSER_une_las_de_la_empresa() =>
    Assert.Equal("Buen cliente\nPaga a 30", Ggobser_tch_pkg.DAME_EMPOBSER(transaccion, "G1", "E1"));

  [Fact]
  public void DAME_LISTADO_EMPOBSER_filtra_el_tipo()
  {
    // Filtering on type "V" with a null final argument leaves exactly one row.
    var fila = Assert.Single(Ggobser_tch_pkg.DAME_LISTADO_EMPOBSER(transaccion, "G1", "E1", "V", null));
    Assert.Equal(("01", "ES", "Buen cliente"), (fila.GGOBSTIP_COD, fila.IDIOMAS_COD, fila.DESCRIP));
  }

  [Fact]
  public void Un_fallo_nombra_la_rutina()
  {
    // Dropping the function inside the uncommitted transaction makes the call fail.
    new NpgsqlCommand("DROP FUNCTION ggobser_tch_pkg.dame_empobser", conexion, transaccion).ExecuteNonQuery();
    Assert.Equal("GGOBSER_TCH_PKG.DAME_EMPOBSER",
      Assert.Throws<Dalrazo.Bd.Llamadas.DalrazoException>(() => Ggobser_tch_pkg.DAME_EMPOBSER(transaccion, "G1", "E1")).Rutina);
  }
}
