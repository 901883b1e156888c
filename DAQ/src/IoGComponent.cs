/*
 * Declares a callback type that receives a single FendaRel.IoGComponent argument.
 */
using System.Windows.Forms;

namespace DAQ
{
    public delegate void IoGComponentLoaded(FendaRel.IoGComponent ioGComponent);
}
