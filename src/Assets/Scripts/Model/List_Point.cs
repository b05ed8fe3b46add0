/*
 * A struct holding a versioned list of PointData, from which getPosition and getRotation copy the
 * poz and rot values into arrays that share indices. Because the list is a reference, copies of
 * the struct share it, so calling reset through any copy empties it for all of them.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Assets.Scripts.Model
{
    public struct List_Point
    {
        public int ver { get; set; }
        public List<PointData> point { get; set; }

        public Vector3[] getPosition()
        {
            Vector3[] vec = new Vector3[point.Count];

            for (int i = 0; i < point.Count; i++)
            {
                vec[i] = point[i].poz;
            }

            return vec;
        }

        public Vector3[] getRotation()
        {
            Vector3[] vec = new Vector3[point.Count];

            for (int i = 0; i < point.Count; i++)
            {
                vec[i] = point[i].rot;
            }

            return vec;
        }

        public int length
        {
            get { return point.Count; }
        }

        public void reset()
        {
            point.Clear();
            point.Capacity = 0;
        }
    }
}
