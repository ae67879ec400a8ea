/*
 * Orders Destination objects by the caption text of their lblDestinationName, as a non-generic
 * IComparer whose direction is fixed when it is constructed. A null entry sorts before any
 * non-null one in ascending order and after it in descending order, and two nulls compare equal.
 */
using System;
using System.Collections;
using System.Drawing.Imaging;
using System.Windows.Forms;
using IXVEVO.CUE.Gallery;
using IXVEVO.CUE.Gallery.InstantShare;

namespace IXVEVO.CUE.Gallery.InstantShare
{
    public class DestinationComparer : IComparer
    {
        private SortDirection m_direction = SortDirection.Ascending;

        public DestinationComparer() { }

        public DestinationComparer(SortDirection direction)
        {
            m_direction = direction;
        }

        #region IComparer Members

        int IComparer.Compare(Object x, Object y)
        {
            // The casts let null through but throw InvalidCastException for any other argument
            // that is not a Destination.
            Destination l_first = (Destination)x;
            Destination l_second = (Destination)y;

            if(l_first==null&&l_second==null)
                return 0;

            else if(l_first==null&&l_second!=null)
            {
                if(m_direction==SortDirection.Descending)
                    return 1;

                return -1;
            }
            else if(l_first!=null&&l_second==null)
            {
                if(m_direction==SortDirection.Descending)
                    return -1;
                
                return 1;
            }

            else
            {
                if (m_direction == SortDirection.Descending)
                {
                    // Descending swaps the operands instead of negating the result;
                    // string.CompareTo compares using the current culture.
                    return l_second.lblDestinationName.Text.CompareTo(l_first.lblDestinationName.Text);
                }
                else
                {
                    return l_first.lblDestinationName.Text.CompareTo(l_second.lblDestinationName.Text);
                }
            }
        }

        #endregion
    }
}
