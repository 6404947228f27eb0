// Stand-in for Grasshopper's kernel: data trees (paths and the branches they name).
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel.Types;

namespace Grasshopper.Kernel.Data
{
    public class GH_Path
    {
        public GH_Path(params int[] indices) { Indices = indices.Length == 0 ? new[] { 0 } : indices; }
        public int[] Indices { get; }
        public override bool Equals(object obj) => obj is GH_Path p && p.Indices.SequenceEqual(Indices);
        public override int GetHashCode() => Indices.Aggregate(17, (h, i) => h * 31 + i);
        public override string ToString() => "{" + string.Join(";", Indices) + "}";
    }

    public interface IGH_Structure
    {
        IEnumerable<IGH_Goo> AllGoo { get; }
        IList<GH_Path> Paths { get; }
        IList get_Branch(int index);
    }

    public class GH_Structure<T> : IGH_Structure where T : IGH_Goo
    {
        /// <summary>
        /// Paths keep the order in which they were first added, whereas Grasshopper keeps a tree's
        /// paths sorted.
        /// </summary>
        private readonly List<GH_Path> paths = new List<GH_Path>();
        private readonly List<List<T>> branches = new List<List<T>>();

        public IList<GH_Path> Paths => paths;
        public IList<List<T>> Branches => branches;
        public int PathCount => paths.Count;
        public int DataCount => branches.Sum(b => b.Count);

        public List<T> EnsurePath(GH_Path path)
        {
            int i = paths.IndexOf(path);
            if (i >= 0) return branches[i];
            paths.Add(path);
            branches.Add(new List<T>());
            return branches[branches.Count - 1];
        }

        public void Append(T data) => Append(data, new GH_Path(0));
        public void Append(T data, GH_Path path) => EnsurePath(path).Add(data);
        public void Clear() { paths.Clear(); branches.Clear(); }

        public IList get_Branch(int index) => branches[index];
        public T get_DataItem(GH_Path path, int index) => branches[paths.IndexOf(path)][index];

        public IEnumerable<IGH_Goo> AllGoo => branches.SelectMany(b => b).Cast<IGH_Goo>();
    }
}
