/*
 * Three static methods each take a message and an optional Unity object.
 */
using UnityEngine;

static public class Log
{
    static public void i(string msg, Object obj = null)
    {
    }

    static public void w(string msg, Object obj = null)
    {
    }

    static public void e(string msg, Object obj = null)
    {
    }
}
