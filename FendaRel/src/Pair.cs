/*
 * A serializable generic holder for two values of independent types, exposed as the read-write
 * properties first and second. Instances stay mutable, and the parameterless constructor leaves
 * both values at their type defaults.
 */
using System;

namespace FendaRel
{

    /// <summary>
    /// strongly typed pair object. (similar to C++ stl pair)
    /// </summary>
    [Serializable]
    public class pair<FIRST, SECOND>
    {
        private FIRST		m_First;
        public FIRST first 
        {
            get 
            { 
                return this.m_First; 
            }
            set 
            { 
                this.m_First = value; 
            }
        }

        private SECOND m_Second;
        public SECOND second 
        {
            get 
            { 
                return this.m_Second; 
            }
            set 
            { 
                this.m_Second = value; 
            }
        }

        public pair() {}

        public pair(FIRST first, SECOND second)
        {
            this.m_First = first;
            this.m_Second = second;
        }
    }
}
