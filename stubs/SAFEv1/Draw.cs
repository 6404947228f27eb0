// Stand-in for the analysis program's API: adding point, frame and area objects by their
// coordinates. Points at the same place merge; a user name is taken when free, else the model
// names the object itself.
using System;
using System.Collections.Generic;
using System.Linq;

namespace SAFEv1
{
    public partial class cSapModel
    {
        /// <summary>Points closer than this in every coordinate are one point.</summary>
        internal const double MergeTolerance = 1e-6;

        /// <summary>The user name when given and free, else the lowest free number from the count up.</summary>
        internal static string NewName<T>(Dictionary<string, T> items, string userName)
        {
            if (!string.IsNullOrEmpty(userName) && !items.ContainsKey(userName)) return userName;
            int n = items.Count + 1;
            while (items.ContainsKey(n.ToString())) n++;
            return n.ToString();
        }

        /// <summary>The point already at these coordinates (unless merging is off), else a new one.</summary>
        internal string AddPoint(double x, double y, double z, string userName, bool mergeOff)
        {
            if (!mergeOff)
            {
                cPoint there = Points.Values.FirstOrDefault(p =>
                    Math.Abs(p.X - x) < MergeTolerance && Math.Abs(p.Y - y) < MergeTolerance && Math.Abs(p.Z - z) < MergeTolerance);
                if (there != null) return there.Name;
            }
            string name = NewName(Points, userName);
            Points[name] = new cPoint(name, x, y, z);
            return name;
        }
    }

    public partial class cPointObj
    {
        public int AddCartesian(double x, double y, double z, ref string Name, string UserName = "", string CSys = "Global",
            bool MergeOff = false, int MergeNumber = 0)
        {
            if (CSys != "Global") return 1;
            Name = Model.AddPoint(x, y, z, UserName, MergeOff);
            return 0;
        }
    }

    public partial class cFrameObj
    {
        public int AddByCoord(double xi, double yi, double zi, double xj, double yj, double zj, ref string Name,
            string PropName = "Default", string UserName = "", string CSys = "Global")
        {
            if (!Model.FrameProps.ContainsKey(PropName) || CSys != "Global") return 1;
            string pointI = Model.AddPoint(xi, yi, zi, "", false);
            string pointJ = Model.AddPoint(xj, yj, zj, "", false);
            if (pointI == pointJ) return 1;
            Name = cSapModel.NewName(Model.Frames, UserName);
            Model.Frames[Name] = new cFrame(Name, pointI, pointJ, PropName);
            return 0;
        }
    }

    public partial class cAreaObj
    {
        public int AddByCoord(int NumberPoints, ref double[] X, ref double[] Y, ref double[] Z, ref string Name,
            string PropName = "Default", string UserName = "", string CSys = "Global")
        {
            if (!Model.AreaProps.ContainsKey(PropName) || CSys != "Global") return 1;
            if (NumberPoints < 3 || X.Length < NumberPoints || Y.Length < NumberPoints || Z.Length < NumberPoints) return 1;
            var points = new string[NumberPoints];
            for (int i = 0; i < NumberPoints; i++) points[i] = Model.AddPoint(X[i], Y[i], Z[i], "", false);
            if (points.Distinct().Count() < 3) return 1;
            Name = cSapModel.NewName(Model.Areas, UserName);
            Model.Areas[Name] = new cArea(Name, points, PropName);
            return 0;
        }
    }
}
