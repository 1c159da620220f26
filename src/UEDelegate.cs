/*
 * Holds one static hook, OnPlayUISound, which takes a string and returns a uint.
 */
using UnityEngine;
using System;
namespace DRABELIA
{
    public static class UEDelegate
    {
        public static Func<string, uint> OnPlayUISound;
    }
}
