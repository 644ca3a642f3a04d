/*
 * Turns a delegate type tagged with a routine name into a compiled delegate that runs that routine
 * as a stored procedure on one connection. The delegate's first argument must be the transaction;
 * every later argument becomes a command parameter named after the delegate parameter. A
 * non-generic return type yields one scalar, with database null mapped to null. A generic return
 * type yields a list of proxies over its first type argument, one per row, whose property getters
 * read that row's columns by name.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace Dalrazo.Bd.Llamadas
{
  public class NombreAttribute(string nombre) : Attribute
  {
    public string Nombre { get; } = nombre;
  }

  public class VARCHAR2Attribute(int longitud = 0) : Attribute
  {
    public int Longitud { get; } = longitud;
  }

  public class DalrazoException(string message, string rutina, Exception inner) : Exception(message, inner)
  {
    public string Rutina { get; } = rutina;
  }

  /// <summary>Builds the delegates that run the named routines in a transaction.</summary>
  public static class Funcion
  {
    public class Config { }

    /// <summary>
    /// The closure captures the connection, so each call of the returned delegate builds a new
    /// command on it.
    /// </summary>
    public static T Crear<T>(IDbConnection conexion, Config _p_config)
    {
      MethodInfo firma = typeof(T).GetMethod("Invoke");
      ParameterInfo[] parametros = firma.GetParameters();
      Func<object[], object> ejecutar = valores =>
      {
        using IDbCommand comando = conexion.CreateCommand();
        comando.Transaction = (IDbTransaction)valores[0];
        comando.CommandType = CommandType.StoredProcedure;
        // The routine name comes from NombreAttribute on T itself; without it this line throws.
        comando.CommandText = typeof(T).GetCustomAttribute<NombreAttribute>().Nombre;
        for (int i = 1; i < parametros.Length; i++)
        {
          IDbDataParameter parametro = comando.CreateParameter();
          parametro.ParameterName = parametros[i].Name;
          // Null arguments are sent as DBNull so the provider receives an explicit SQL null.
          parametro.Value = valores[i] ?? DBNull.Value;
          // VARCHAR2Attribute on a delegate parameter sets its size; without it the size is 0.
          parametro.Size = parametros[i].GetCustomAttribute<VARCHAR2Attribute>()?.Longitud ?? 0;
          comando.Parameters.Add(parametro);
        }
        if (!firma.ReturnType.IsGenericType) return comando.ExecuteScalar() is var valor and not DBNull ? valor : null;
        // For a return type such as IEnumerable<X>, tipo is X and the rows go into a List<X>.
        Type tipo = firma.ReturnType.GetGenericArguments()[0];
        var filas = (System.Collections.IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(tipo));
        using IDataReader lector = comando.ExecuteReader();
        while (lector.Read())
        {
          // DispatchProxy.Create only accepts an interface, so X must be one.
          Fila fila = (Fila)DispatchProxy.Create(tipo, typeof(Fila));
          for (int i = 0; i < lector.FieldCount; i++) fila.Columnas[lector.GetName(i)] = lector.IsDBNull(i) ? null : lector[i];
          filas.Add(fila);
        }
        return filas;
      };
      // The compiled lambda takes the delegate's own parameters, packs them into an object array,
      // runs the closure and casts its result to the declared return type.
      ParameterExpression[] argumentos = parametros.Select(p => Expression.Parameter(p.ParameterType)).ToArray();
      Expression cuerpo = Expression.Invoke(Expression.Constant(ejecutar), Expression.NewArrayInit(typeof(object), argumentos));
      return Expression.Lambda<T>(Expression.Convert(cuerpo, firma.ReturnType), argumentos).Compile();
    }

    class Fila : DispatchProxy
    {
      internal Dictionary<string, object> Columnas = new(StringComparer.OrdinalIgnoreCase);
      /// <summary>
      /// Getter names carry a "get_" prefix, so get_DESCRIP reads the DESCRIP column; a column
      /// missing from the row throws KeyNotFoundException.
      /// </summary>
      protected override object Invoke(MethodInfo metodo, object[] argumentos) => Columnas[metodo.Name[4..]];
    }
  }
}
