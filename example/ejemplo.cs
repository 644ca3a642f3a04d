/*
 * Opens a PostgreSQL connection over a Unix socket, starts a transaction and prints both package
 * routines' results for the first three command-line arguments.
 */
#:package Npgsql@10.0.3
#:project ../src
#:property PublishAot=false
using Dalrazo.Bd;
using Npgsql;

// Makes Npgsql call stored procedures as functions rather than with CALL.
AppContext.SetSwitch("Npgsql.EnableStoredProcedureCompatMode", true);
using NpgsqlConnection conexion = new("Host=/var/run/postgresql;Database=postgres");
conexion.Open();
using NpgsqlTransaction transaccion = conexion.BeginTransaction();
Console.WriteLine(Ggobser_tch_pkg.DAME_EMPOBSER(transaccion, args[0], args[1]));
foreach (var fila in Ggobser_tch_pkg.DAME_LISTADO_EMPOBSER(transaccion, args[0], args[1], args[2], null))
  Console.WriteLine($"{fila.GGOBSTIP_COD} {fila.IDIOMAS_COD} {fila.DESCRIP}");
