/*
 * Two value structs: ViewCastInfo records one cast's outcome, meaning whether it hit, the point,
 * the distance and the angle, and EdgeInfo holds an edge's two endpoint positions.
 */
using UnityEngine;

   public struct ViewCastInfo
    {
        public bool hit;
        public Vector3 point;
        public float distance;
        public float angle;

        public ViewCastInfo(bool hit, Vector3 point, float distance, float angle)
        {
            this.hit = hit;
            this.point = point;
            this.distance = distance;
            this.angle = angle;
        }
    }
    public struct EdgeInfo
    {
    public Vector3 pointA;
    public Vector3 pointB;

        public EdgeInfo(Vector3 pointA, Vector3 pointB)
        {
            this.pointA = pointA;
            this.pointB = pointB;
        }
    }
