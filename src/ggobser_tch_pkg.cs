/*
 * Exposes two routines of the GGOBSER_TCH_PKG database package as static C# methods. Each method
 * takes the connection from the given transaction, gets a typed delegate from Funcion.Crear, calls
 * it with the transaction and arguments, and rethrows any failure as DalrazoException tagged with
 * the routine name. The nested delegate types carry the routine names and VARCHAR2 parameter sizes
 * as attributes.
 */
using System;
using System.Data;
using Dalrazo.Bd.Llamadas;

namespace Dalrazo.Bd
{
  public static class Ggobser_tch_pkg
  {
    public static string DAME_EMPOBSER(global::System.Data.IDbTransaction p_transaccion, string p_empgrupo_cod, string p_emp_cod, Funcion.Config _p_config = null)
    {
      // A null transaction throws NullReferenceException here, before either try block, so that
      // case reaches callers unwrapped.
      System.Data.IDbConnection conexion = p_transaccion.Connection;
      __DAME_EMPOBSER_VV llamada;
      // Creating the call and running it are wrapped separately, yet both failures surface as
      // DalrazoException carrying the routine name, so callers cannot tell setup errors from
      // execution errors except by the inner exception.
      try { llamada = Funcion.Crear<__DAME_EMPOBSER_VV>(conexion, _p_config); }
      catch (Exception e) { throw new Llamadas.DalrazoException(e.Message, "GGOBSER_TCH_PKG.DAME_EMPOBSER", e); }
      try { return llamada(p_transaccion, p_empgrupo_cod, p_emp_cod); }
      catch (Exception e) { throw new Llamadas.DalrazoException(e.Message, "GGOBSER_TCH_PKG.DAME_EMPOBSER", e); }
    }
    

    /// <summary>
    /// Read-only view of one row from the listing routine: a type code, a language code and a
    /// description.
    /// </summary>
    public interface IDAME_LISTADO_EMPOBSER
    {
      string GGOBSTIP_COD { get; }
      string IDIOMAS_COD { get; }
      string DESCRIP { get; }
    }
    
    public static global::System.Collections.Generic.IEnumerable<IDAME_LISTADO_EMPOBSER> DAME_LISTADO_EMPOBSER(global::System.Data.IDbTransaction p_transaccion, string p_empgrupo_cod, string p_emp_cod, string p_tip_vca, string p_opciones, Funcion.Config _p_config = null)
    {
      System.Data.IDbConnection conexion = p_transaccion.Connection;
      __DAME_LISTADO_EMPOBSER_VVVV llamada;
      try { llamada = Funcion.Crear<__DAME_LISTADO_EMPOBSER_VVVV>(conexion, _p_config); }
      catch (Exception e) { throw new Llamadas.DalrazoException(e.Message, "GGOBSER_TCH_PKG.DAME_LISTADO_EMPOBSER", e); }
      // The catch only covers the call itself; anything thrown later while the caller enumerates
      // the returned sequence is not wrapped here.
      try { return llamada(p_transaccion, p_empgrupo_cod, p_emp_cod, p_tip_vca, p_opciones); }
      catch (Exception e) { throw new Llamadas.DalrazoException(e.Message, "GGOBSER_TCH_PKG.DAME_LISTADO_EMPOBSER", e); }
    }
    
    
    [NombreAttribute("GGOBSER_TCH_PKG.DAME_EMPOBSER")]
    [return: VARCHAR2Attribute]
    public delegate string
    __DAME_EMPOBSER_VV(IDbTransaction p_transaccion,
      [VARCHAR2Attribute(4)] String p_empgrupo_cod,
      [VARCHAR2Attribute(4)] String p_emp_cod);
    
    /// <summary>
    /// The two code parameters take VARCHAR2 of size 4 and p_tip_vca size 1, while p_opciones gives
    /// no size.
    /// </summary>
    [NombreAttribute("GGOBSER_TCH_PKG.DAME_LISTADO_EMPOBSER")]
    public delegate global::System.Collections.Generic.IEnumerable<Ggobser_tch_pkg.IDAME_LISTADO_EMPOBSER>
    __DAME_LISTADO_EMPOBSER_VVVV(IDbTransaction p_transaccion,
      [VARCHAR2Attribute(4)] String p_empgrupo_cod,
      [VARCHAR2Attribute(4)] String p_emp_cod,
      [VARCHAR2Attribute(1)] String p_tip_vca,
      [VARCHAR2Attribute] String p_opciones);
  }
}
