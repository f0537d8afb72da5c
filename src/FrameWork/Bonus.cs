/*
 * Carries a float value with a name, description and sort order. The arithmetic operators combine
 * only value: each returns a new Bonus with name and description null and order 0. Example: (value
 * 2, order 5) + (value 3, order 1) gives value 5 and order 0. Division by an int is float
 * division, so value 5 / 2 gives 2.5.
 */
using System;

namespace FrameWork
{
    public struct Bonus : IComparable<Bonus>
    {
        public string name;
        public float value;
        public string description;
        public int order;

        /// <summary>
        /// Sets name and description to empty strings, whereas the operator results leave them
        /// null.
        /// </summary>
        public Bonus(float value)
        {
            name = string.Empty;
            this.value = value;
            description = string.Empty;
            order = 0;
        }

        public static Bonus operator +(Bonus b1, Bonus b2)
        {
            return new Bonus()
            {
                value = b1.value + b2.value
            };
        }

        public static Bonus operator -(Bonus b1, Bonus b2)
        {
            return new Bonus()
            {
                value = b1.value - b2.value
            };
        }

        public static Bonus operator *(Bonus b2, int i)
        {
            return new Bonus()
            {
                value = b2.value * i
            };
        }
        /// <summary>
        /// Lets an int appear on either side; both forms give the same value.
        /// </summary>
        public static Bonus operator *(int i, Bonus b1)
        {
            return new Bonus()
            {
                value = b1.value * i
            };
        }

        public static Bonus operator /(Bonus b2, int i)
        {
            return new Bonus()
            {
                value = b2.value / i
            };
        }

        /// <summary>
        /// Compares by order: the smaller order sorts first.
        /// </summary>
        public int CompareTo(Bonus other)
        {
            if (other.order > order)
            {
                return -1;
            }
            return other.order < order ? 1 : 0;
        }
    }
}
