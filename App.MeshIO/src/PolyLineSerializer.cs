using System;
using System.Collections.Generic;
using System.Linq;
using g4;
using Serialization;

namespace App.MeshIO
{
    internal sealed class PolyLineSerializer
    {
        public static readonly PolyLineSerializer Instance = new PolyLineSerializer();

        public List<PolyLineData> ToData(List<PolyLine3d> polyLines) => polyLines.Select(polyLine => ToData(polyLine)).ToList();

        /// <summary>
        /// Fills the vertices and both flags the way WritePolyLineDetailJson does.
        /// </summary>
        public PolyLineData ToData(PolyLine3d polyLine)
        {
            List<VertexData> list = new List<VertexData>();
            foreach (Vector3d vector3d in polyLine.Vertices)
            {
                VertexData vertex = new VertexData();
                vertex.SetX(vector3d.x);
                vertex.SetY(vector3d.y);
                vertex.SetZ(vector3d.z);
                list.Add(vertex);
            }
            PolyLineData data = new PolyLineData();
            data.SetVertices(list);
            data.SetIsClosed(polyLine.IsClosed(0.0001));
            data.SetIsValid(polyLine.IsValid());
            return data;
        }

        /// <summary>
        /// Only the vertices are read back; the flags follow from them.
        /// </summary>
        public List<PolyLine3d> ToPolyLines(List<PolyLineData> data) => data.Select(item => new PolyLine3d(item.Vertices.Select(v => new Vector3d(v.X, v.Y, v.Z)))).ToList();

        /// <summary>
        /// Maps each value linearly from [minAngle, maxAngle] onto [minOfCD, maxOfCD], into a new list.
        /// </summary>
        public static List<double> MapRange(double minAngle, double maxAngle, double minOfCD, double maxOfCD, List<double> angles) => angles.Select(angle => minOfCD + (maxOfCD - minOfCD) / (maxAngle - minAngle) * (angle - minAngle)).ToList();

        /// <summary>
        /// exp(-1/v²) of each value; 0 gives 0.
        /// </summary>
        public static List<double> Bump(List<double> values) => values.Select(value => Math.Exp((-1) / Math.Pow(value, 2))).ToList();
    }
}
