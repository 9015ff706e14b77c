/*
 * Declares an internal value type with a static two-pointer method.
 */
using System;

namespace Bentley.Memory
{
    internal struct NativeHandle

        {

        public unsafe static void AreEqual(NativeHandle *p, NativeHandle *q)

            {

            }

        }

    }
