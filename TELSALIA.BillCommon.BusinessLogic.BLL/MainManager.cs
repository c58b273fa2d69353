/*
 * Connectivity checks. The public method tries a TCP connection to a host and port within a
 * timeout, and the private one opens and closes a SQL Server connection to report whether it
 * succeeded.
 */
using System;
using System.Net.Sockets;

namespace TELSALIA.BillCommon.BusinessLogic.BLL
{
    /// <summary>
    /// 数据访问类:Main
    /// </summary>
    public class MainManager
    {
        public MainManager()
        { }

        /// <summary>
        /// 测试是否能连接到指定IP
        /// </summary>
        /// <param name="host"></param>
        /// <param name="port"></param>
        /// <param name="millisecondsTimeout"></param>
        /// <returns></returns>
        public static bool TestConnection(string host, int port, int millisecondsTimeout)
        {
            TcpClient tcpClient = new TcpClient();
            try
            {
                // WaitOne blocks for at most millisecondsTimeout, and Connected then reports
                // whether the attempt finished in time. The finally block closes the client either
                // way.
                tcpClient.BeginConnect(host, port, null, null).AsyncWaitHandle.WaitOne(millisecondsTimeout);
                return tcpClient.Connected;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                tcpClient.Close();
            }
        }

        /// <summary>
        /// 测试连接
        /// </summary>
        /// <param name="ConnectionString"></param>
        /// <returns></returns>
        private static bool TestConnection(string ConnectionString)
        {
            // 设置为连接成功
            bool success = true;

            try
            {
                //连接MSSQL数据库
                System.Data.SqlClient.SqlConnection con = new System.Data.SqlClient.SqlConnection(ConnectionString);
                // Any exception while creating or opening the connection, such as a malformed
                // string or an unreachable server, turns into false.
                con.Open();
                con.Close();
            }
            catch (Exception)
            {
                // 设置为连接失败
                success = false;
            }
            //返回连接SQL Server数据库结果
            return success;
        }
    }
}
