/*
 * Declares writing an object to a stream with a given number of decimal places.
 */
using System.IO;

namespace ObteVel.Interfaces
{
    interface IOutput
    {
        void Write(StreamWriter streamOutput, int numberOfDecimalPlaces);
    }
}
