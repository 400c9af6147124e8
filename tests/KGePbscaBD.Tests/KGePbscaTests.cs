using System;
using System.Runtime.InteropServices;
using Xunit;

namespace KGePbscaBD.Tests
{
    public class KGePbscaTests : IClassFixture<ProcesoServidor>
    {
        readonly ProcesoServidor servidor;

        public KGePbscaTests(ProcesoServidor servidor)
        {
            this.servidor = servidor;
        }

        /// <summary>
        /// Points a new client at the fixture's port without logging in, so calls that need a
        /// session fail on the server.
        /// </summary>
        KGePbsca Apuntado()
        {
            KGePbsca kactus = new KGePbsca();
            kactus.Set_Appserver("localhost", servidor.Puerto);
            return kactus;
        }

        /// <summary>
        /// Fails the test right here if the login is rejected, so callers always start from a valid
        /// session.
        /// </summary>
        KGePbsca Conectado()
        {
            KGePbsca kactus = Apuntado();
            object datos;
            string error;
            Assert.Equal(0, kactus.ProgramLogin(new object[] { "ADMIN" }, out datos, out error));
            return kactus;
        }

        [Fact]
        public void ProgramLogin_AceptaElUsuarioYRechazaUnoVacio()
        {
            using (KGePbsca kactus = Apuntado())
            {
                object datos;
                string error;
                Assert.Equal(1, kactus.ProgramLogin(new object[] { "" }, out datos, out error));
                Assert.Equal("Falta el usuario", error);
                Assert.Equal(0, kactus.ProgramLogin(new object[] { "ADMIN" }, out datos, out error));
                Assert.Equal(new object[] { "ADMIN" }, (object[])datos);
            }
        }

        [Fact]
        public void AS_ApplyUpdates_GuardaLoQueLeeAS_GetRecords()
        {
            using (KGePbsca kactus = Conectado())
            {
                int errores, registros;
                object dueno = null, parametros = DBNull.Value;
                Assert.Equal(DBNull.Value, kactus.AS_ApplyUpdates("dspNomina", new byte[] { 1, 2, 3 }, -1, out errores, ref dueno));
                Assert.Equal(0, errores);
                Assert.Equal(new byte[] { 1, 2, 3 }, kactus.AS_GetRecords("dspNomina", -1, out registros, 0, null, ref parametros, ref dueno));
                Assert.Equal(1, registros);
                parametros = new object[] { "a", 2 };
                // With two elements the count becomes 2, and the test expects Params to come back
                // as an empty string rather than the array sent.
                kactus.AS_GetRecords("dspNomina", -1, out registros, 0, "", ref parametros, ref dueno);
                Assert.Equal(2, registros);
                Assert.Equal("", parametros);
                Assert.Contains("dspNomina", ((string)kactus.AS_GetProviderNames()).Split(','));
            }
        }

        [Fact]
        public void PeticionesDelProveedor_DevuelvenLoQueResponde()
        {
            using (KGePbsca kactus = Conectado())
            {
                object dueno = "dueno";
                Assert.Equal("dueno", kactus.AS_GetParams("dspNomina", ref dueno));
                Assert.Equal("fila", kactus.AS_RowRequest("dspNomina", "fila", 0, ref dueno));
                Assert.Equal(1, kactus.AS_DataRequest("dspNomina", DBNull.Value));
                Assert.Equal(3, kactus.AS_DataRequest("dspNomina", new object[] { 1, 2, 3 }));
            }
        }

        [Fact]
        public void AS_Execute_DevuelveLosParametros()
        {
            using (KGePbsca kactus = Conectado())
            {
                object parametros = null, dueno = null;
                kactus.AS_Execute("dspNomina", "DELETE", ref parametros, ref dueno);
                Assert.Equal("DELETE", parametros);
            }
        }

        [Fact]
        public void Generic_EnviaDBNullComoCadenaVacia()
        {
            using (KGePbsca kactus = Conectado())
            {
                object datos;
                Assert.Equal(1, kactus.Generic(DBNull.Value, out datos));
                Assert.Equal(new object[] { "" }, (object[])datos);
                Assert.Equal(2, kactus.Generic(new object[] { "x", "y" }, out datos));
            }
        }

        [Fact]
        public void ServiciosDelPrograma_LleganAlServidor()
        {
            using (KGePbsca kactus = Conectado())
            {
                // The server runs on the same machine, so a minute either way absorbs any delay.
                Assert.InRange(kactus.BuscarFechaServidor(), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
                kactus.ActualizarSalidas("KGEPBSCA");
                Assert.True(servidor.Imprimio("Salida del programa KGEPBSCA"));
                kactus.AsignaEmpresa(new object[] { "EMP01" });
                Assert.True(servidor.Imprimio("Empresa EMP01"));
                Assert.Equal(2, kactus.GenerarRMT(new object[] { "a", "b" }));
                object rutas;
                kactus.BuscarPathProgramaArreglo(new object[] { "NOMINA" }, "p", "T", "ADMIN", out rutas);
                Assert.Equal(new object[] { "NOMINA", "p", "T", "ADMIN" }, (object[])rutas);
            }
        }

        [Fact]
        public void EjecutarSQL_DevuelveElErrorDelServidor()
        {
            using (KGePbsca kactus = Conectado())
            {
                object datos;
                string error;
                Assert.Equal(0, kactus.EjecutarSQL(new object[] { "SELECT 1" }, out datos, out error));
                Assert.Equal(new object[] { "SELECT 1" }, (object[])datos);
                Assert.Equal(1, kactus.EjecutarSQL(new object[] { "" }, out datos, out error));
                Assert.Equal("Falta la sentencia SQL", error);
            }
        }

        [Fact]
        public void ConexionPerdida_ReconectaYHaceLoginDeNuevo()
        {
            using (KGePbsca kactus = Conectado())
            {
                object datos, dueno = null, parametros = DBNull.Value;
                string error;
                int registros;
                // A first call confirms the session works before the process is killed and a fresh
                // one started on the same port.
                Assert.Equal(0, kactus.EjecutarSQL(new object[] { "SELECT 1" }, out datos, out error));
                servidor.Dispose();
                servidor.Iniciar();
                // The new process has no session and an empty provider table. The call succeeds
                // only if the client reconnects and logs in again, and the unknown provider gives
                // null.
                Assert.Null(kactus.AS_GetRecords("dspNuevo", -1, out registros, 0, "", ref parametros, ref dueno));
                servidor.Dispose();
                servidor.Iniciar();
                Assert.Equal(0, kactus.EjecutarSQL(new object[] { "SELECT 1" }, out datos, out error));
            }
        }

        [Fact]
        public void FallaDelServidor_LlegaComoCOMException()
        {
            using (KGePbsca kactus = Apuntado())
            {
                Assert.Equal("Sesion sin login", Assert.Throws<COMException>(() => kactus.BuscarFechaServidor()).Message);
            }
        }

        [Fact]
        public void Dispose_CierraLaConexion()
        {
            KGePbsca kactus = Conectado();
            kactus.Dispose();
            Assert.Throws<COMException>(() => kactus.BuscarFechaServidor());
        }
    }
}
