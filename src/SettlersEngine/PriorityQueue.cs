using System.Collections.Generic;

namespace SettlersEngine
{
    /// <summary>
    /// Binary min-heap that writes each item's position into its Index so Update can find it.
    /// </summary>
    internal class PriorityQueue<T>
        where T : IIndexedObject
    {
        protected List<T> InnerList = new List<T>();
        protected IComparer<T> mComparer;

        public PriorityQueue()
        {
            this.InnerList = new List<T>();
            this.mComparer = Comparer<T>.Default;
        }

        /// <summary>
        /// This overload keeps the field initializer's list, so it starts empty.
        /// </summary>
        public PriorityQueue(IComparer<T> comparer)
        {
            this.mComparer = comparer;
        }

        public PriorityQueue(IComparer<T> comparer, int capacity)
        {
            this.mComparer = comparer;
            this.InnerList.Capacity = capacity;
        }

        protected void SwitchElements(int i, int j)
        {
            T h = InnerList[i];
            InnerList[i] = InnerList[j];
            InnerList[j] = h;

            InnerList[i].Index = i;
            InnerList[j].Index = j;
        }

        protected virtual int OnCompare(int i, int j)
        {
            return mComparer.Compare(InnerList[i], InnerList[j]);
        }

        /// <summary>
        /// Push an object onto the PQ
        /// </summary>
        /// <param name="item">The new object</param>
        /// <returns>The index in the list where the object is _now_. This will change when objects are taken from or put onto the PQ.</returns>
        public int Push(T item)
        {
            int p = InnerList.Count, p2;
            item.Index = InnerList.Count;
            InnerList.Add(item); // E[p] = item
            do
            {
                if (p == 0)
                    break;
                // Parent of slot p; e.g. slot 5 has parent 2.
                p2 = (p - 1) / 2;
                if (OnCompare(p, p2) < 0)
                {
                    SwitchElements(p, p2);
                    p = p2;
                }
                else
                    break;
            } while (true);
            return p;
        }

        /// <summary>
        /// Get the smallest object and remove it.
        /// </summary>
        /// <returns>The smallest object</returns>
        public T Pop()
        {
            T result = InnerList[0];
            int p = 0, p1, p2, pn;
            // The last element fills the root and sinks until neither child is smaller.
            InnerList[0] = InnerList[InnerList.Count - 1];
            InnerList[0].Index = 0;
            InnerList.RemoveAt(InnerList.Count - 1);
            result.Index = -1;
            do
            {
                pn = p;
                p1 = 2 * p + 1;
                p2 = 2 * p + 2;
                if (InnerList.Count > p1 && OnCompare(p, p1) > 0) // links kleiner
                    p = p1;
                if (InnerList.Count > p2 && OnCompare(p, p2) > 0) // rechts noch kleiner
                    p = p2;

                if (p == pn)
                    break;
                SwitchElements(p, pn);
            } while (true);
            return result;
        }

        /// <summary>
        /// Notify the PQ that the given object has changed
        /// and the PQ needs to restore order.
        /// </summary>
        /// <param name="item">Object to update</param>
        public void Update(T item)
        {
            int p = InnerList.Count;

            do // aufsteigen
            {
                if (item.Index == 0 || OnCompare((item.Index - 1) / 2, item.Index) <= 0)
                    break;
                SwitchElements((item.Index - 1) / 2, item.Index);
            } while (true);

            if (p == InnerList.Count) // evtl. absteigen
            {
                do
                {
                    int c = 2 * item.Index + 1;
                    if (c + 1 < p && OnCompare(c + 1, c) < 0)
                        c++;
                    if (c >= p || OnCompare(c, item.Index) >= 0)
                        break;
                    SwitchElements(c, item.Index);
                } while (true);
            }
        }

        public T Peek()
        {
            if (InnerList.Count > 0)
                return InnerList[0];
            return default(T);
        }
        public void Clear()
        {
            InnerList.Clear();
        }

        public int Count
        {
            get
            {
                return InnerList.Count;
            }
        }


    }
}
