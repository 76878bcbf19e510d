/*
 * Regroups a graph's cells into clusters. Every pair of cells is compared through IndexMap lookups
 * built from the adjacency source. Cells that share a group but no index become candidate links,
 * and hubs are cut from that link graph until no pair with a shared index is still connected. The
 * components that remain, plus leftover single cells, become the new layers, and each vertex gets
 * its cluster number and an offset into that cluster's face list. The graph searches index the
 * dictionary by every neighbour they reach, so each neighbour must also be a key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Encodings;

namespace App.MeshIO {
public static partial class GeometryUtils {
/// <summary>
/// Mutates and returns the same graph object, replacing its layers, group count, cell groups and
/// cell strips; source only supplies the lookup tables.
/// </summary>
public static GraphModel.Graph BuildClusters(GraphModel.Graph graph, GraphModel.Adjacency source)
{
    var indexMap = new IndexMap();
    indexMap.Groups = source.GetFaces();
    var i = 0;
    var j = 0;
    var count = graph.GetGroupCount();
    var cellGroups = graph.GetLayers();
    indexMap.ThirdLevel = source.GetFacesA();
    indexMap.FourthLevel = source.GetFacesB();
    indexMap.FirstLevel = source.GetFacesC();
    indexMap.SecondLevel = source.GetFacesD();
    indexMap.FirstGroupIndex = source.GetTopFaces();
    indexMap.SecondGroupIndex = source.GetBottomFaces();
    var clusterIds = graph.GetCellGroups();
    var offsets = graph.GetCellStrips();
    var cells = cellGroups.Select(DelegateCache.Instance.AsEnumerable).ToList();
    cellGroups.Clear();
    var sharedLinks = new int[count, count];
    var levelLinks = new int[count, count];
    var candidatePairs = new List<int[]>();
    var sharedPairs = new List<int[]>();
    var levelPairs = new List<int[]>();
    i = 0;
    // Visits each unordered pair once (j starts at i + 1), so the work grows with count squared;
    // pairs are always stored with the smaller index first.
    for (; i < count; i++)
    {
        j = i + 1;
        for (; j < count; j++)
        {
            var first = cells[i].Where(DelegateCache.Instance.HasItemsAlt).SelectMany(DelegateCache.Instance.AsSequenceAltB).ToList();
            var second = cells[j].Where(DelegateCache.Instance.HasItemsAltB).SelectMany(DelegateCache.Instance.AsSequenceAltC).ToList();
            var firstIndicesA = first.Select(indexMap.GetFirstGroupIndex).ToList();
            var secondIndicesA = second.Select(indexMap.GetFirstGroupIndexAlt).ToList();
            var firstIndicesB = first.Select(indexMap.GetSecondGroupIndex).ToList();
            var secondIndicesB = second.Select(indexMap.GetSecondGroupIndexAlt).ToList();
            var firstGroupsA = first.SelectMany(indexMap.GetFirstGroup).ToList();
            var secondGroupsA = second.SelectMany(indexMap.GetFirstGroupAlt).ToList();
            var firstGroupsB = first.SelectMany(indexMap.GetSecondGroup).ToList();
            var secondGroupsB = second.SelectMany(indexMap.GetSecondGroupAlt).ToList();
            var firstLevel1 = first.Select(indexMap.GetFirstLevel).Distinct().ToList();
            var firstLevel2 = first.Select(indexMap.GetSecondLevel).Distinct().ToList();
            var firstLevel3 = first.Select(indexMap.GetThirdLevel).Distinct().ToList();
            var firstLevel4 = first.Select(indexMap.GetFourthLevel).Distinct().ToList();
            var secondLevel1 = second.Select(indexMap.GetFirstLevelAlt).Distinct().ToList();
            var secondLevel2 = second.Select(indexMap.GetSecondLevelAlt).Distinct().ToList();
            var secondLevel3 = second.Select(indexMap.GetThirdLevelAlt).Distinct().ToList();
            var secondLevel4 = second.Select(indexMap.GetFourthLevelAlt).Distinct().ToList();
            var firstLevels = firstLevel1.Concat(firstLevel2).Concat(firstLevel3).Concat(firstLevel4).Distinct().ToList();
            var secondLevels = secondLevel1.Concat(secondLevel2).Concat(secondLevel3).Concat(secondLevel4).Distinct().ToList();
            // A pair counts as sharing when an index of either cell appears among the other cell's
            // level values, checked in both directions and for both index lookups.
            var sharedA = firstIndicesA.Intersect(secondLevels).ToList();
            var sharedB = firstIndicesB.Intersect(secondLevels).ToList();
            var sharedC = secondIndicesA.Intersect(firstLevels).ToList();
            var sharedD = secondIndicesB.Intersect(firstLevels).ToList();
            var sharedLevels = firstLevels.Intersect(secondLevels).ToList();
            var shared = sharedA.Concat(sharedB).Concat(sharedC).Concat(sharedD).Distinct().ToList();
            if (shared.Count == 0)
            {
                sharedLinks[i, j] = 0;
            }
            else
            {
                sharedPairs.Add(new int[] { i, j });
                sharedLinks[i, j] = 1;
            }
            if (sharedLevels.Count == 0)
            {
                levelLinks[i, j] = 0;
            }
            else
            {
                levelPairs.Add(new int[] { i, j });
                levelLinks[i, j] = 1;
            }
            var commonGroupsA = firstGroupsA.Intersect(secondGroupsA).ToList();
            var commonGroupsB = firstGroupsB.Intersect(secondGroupsB).ToList();
            // A candidate link needs a common group in either group lookup and no shared index, so
            // no pair recorded in sharedPairs is ever a candidate link.
            if (commonGroupsA.Count > 0 || commonGroupsB.Count > 0)
            {
                if (shared.Count == 0)
                {
                    candidatePairs.Add(new int[] { i, j });
                }
            }
        }
    }
    // The undirected link graph holds only cells that occur in some candidate pair; every edge is
    // stored in both directions.
    var adjacency = new Dictionary<int, HashSet<int>>();
    foreach (var pair in candidatePairs)
    {
        if (!adjacency.ContainsKey(pair[0]))
        {
            adjacency[pair[0]] = new HashSet<int>();
        }
        if (!adjacency.ContainsKey(pair[1]))
        {
            adjacency[pair[1]] = new HashSet<int>();
        }
        adjacency[pair[0]].Add(pair[1]);
        adjacency[pair[1]].Add(pair[0]);
    }
    // Each round finds the shared pairs whose cells are still joined through candidate links and
    // cuts edges at one hub; the loop ends once no such pair is connected.
    var searching = true;
    while (searching)
    {
        var intersector = new ListIntersector();
        FindComponents(adjacency);
        var connectedPairs = FilterReachableEdges(sharedPairs, adjacency);
        if (connectedPairs.Count == 0)
        {
            searching = false;
            break;
        }
        // Counts how many connected shared pairs each cell takes part in.
        var degrees = new Dictionary<int, int>();
        foreach (var pair in connectedPairs)
        {
            if (!degrees.ContainsKey(pair[0]))
            {
                degrees[pair[0]] = 0;
            }
            if (!degrees.ContainsKey(pair[1]))
            {
                degrees[pair[1]] = 0;
            }
            degrees[pair[0]] += 1;
            degrees[pair[1]] += 1;
        }
        // The hub is the key of whichever entry sorts first, descending, by the GetGroupKey
        // delegate.
        var busiest = degrees.OrderByDescending(DelegateCache.Instance.GetGroupKey).First();
        var hub = busiest.Key;
        intersector.ReferenceIndices = adjacency.ContainsKey(hub) ? adjacency[hub].ToList() : new List<int>();
        // The hub's edges are removed from reduced, so its components show how the link graph
        // falls apart without the hub.
        var reduced = adjacency.ToDictionary(DelegateCache.Instance.GetGroupKey, DelegateCache.Instance.PairValue);
        foreach (var neighbour in intersector.ReferenceIndices)
        {
            reduced[hub].Remove(neighbour);
            reduced[neighbour].Remove(hub);
        }
        if (reduced[hub].Count == 0)
        {
            reduced.Remove(hub);
        }
        // Each component of reduced is passed with its position to IntersectWithReference against
        // the hub's former neighbours; the neighbours to cut come from the kept matches via
        // GetPairList, without duplicates.
        var matches = FindComponents(reduced).Select((component, index) => intersector.IntersectWithReference(component, index)).Where(DelegateCache.Instance.HasGroupItems).ToList();
        var matchKeys = matches.Select(DelegateCache.Instance.GetPairKey).ToList();
        var detached = matches.SelectMany(DelegateCache.Instance.GetPairList).Distinct().ToList();
        // Edges are removed in both directions, and a cell left with no edges is dropped from the
        // dictionary so it no longer counts as a node.
        foreach (var neighbour in detached)
        {
            adjacency[hub].Remove(neighbour);
            adjacency[neighbour].Remove(hub);
            if (adjacency[hub].Count == 0)
            {
                adjacency.Remove(hub);
            }
            if (adjacency[neighbour].Count == 0)
            {
                adjacency.Remove(neighbour);
            }
        }
    }
    var components = FindComponents(adjacency);
    var allCells = new HashSet<int>(Enumerable.Range(0, count));
    var groupedCells = new HashSet<int>(components.SelectMany(DelegateCache.Instance.ListAsSequence));
    // Every cell not in a remaining component becomes its own cluster; for example, with count 4
    // and one component {0, 2}, cells 1 and 3 become singletons.
    var loneCells = allCells.Except(groupedCells).ToList();
    foreach (var cell in loneCells)
    {
        components.Add(new List<int> { cell });
    }
    // Candidate pairs whose cells both ended up alone are joined again by merging their singleton
    // clusters. The index check stops a cluster from merging with itself, and later lookups find
    // the merged list because loneCells itself is not updated.
    foreach (var pair in candidatePairs)
    {
        var filter = new ContainsFilter();
        filter.FirstValue = pair[0];
        filter.SecondValue = pair[1];
        if (loneCells.Contains(filter.FirstValue) && loneCells.Contains(filter.SecondValue))
        {
            var firstIndex = components.FindIndex(new Predicate<List<int>>(filter.ContainsFirst));
            var secondIndex = components.FindIndex(new Predicate<List<int>>(filter.ContainsSecond));
            if (firstIndex != -1 && secondIndex != -1 && firstIndex != secondIndex)
            {
                components[firstIndex].AddRange(components[secondIndex]);
                components.RemoveAt(secondIndex);
            }
        }
    }
    components = components.OrderBy(DelegateCache.Instance.ListMinimum).ToList();
    var ordered = components;
    i = 0;
    for (; i < ordered.Count; i++)
    {
        var faces = new List<List<int>>();
        foreach (var member in ordered[i])
        {
            j = member;
            var vertices = cells[j].Where(DelegateCache.Instance.ListHasItems).SelectMany(DelegateCache.Instance.ListAsEnumerable).ToList();
            foreach (var vertex in vertices)
            {
                clusterIds[vertex] = i;
                // The offset grows by the number of faces already collected for this cluster. With
                // cell 3 having 2 faces and cell 5 having 3 faces in one cluster, cell 3's
                // vertices gain 0 and cell 5's vertices gain 2.
                offsets[vertex] += faces.Count;
            }
            var cellFaces = cells[j].Where(DelegateCache.Instance.ListIsNonEmpty).ToList();
            foreach (var face in cellFaces)
            {
                faces.Add(new List<int>(face));
            }
        }
        cellGroups.Add(faces);
    }
    // The group count now means the number of clusters, not the number of original cells.
    count = cellGroups.Count;
    graph.SetLayers(cellGroups);
    graph.SetGroupCount(count);
    graph.SetCellGroups(clusterIds);
    graph.SetCellStrips(offsets);
    return graph;
}

/// <summary>
/// Starts a search from every key not yet reached, so each key lands in exactly one component.
/// Components come out in the dictionary's key order, each sorted by the IdentityInt delegate.
/// </summary>
public static List<List<int>> FindComponents(Dictionary<int, HashSet<int>> adjacency)
{
    var visited = new HashSet<int>();
    var components = new List<List<int>>();
    var keys = adjacency.Keys;
    foreach (var key in keys)
    {
        if (!visited.Contains(key))
        {
            var component = new List<int>();
            CollectComponent(key, visited, component, adjacency);
            components.Add(component.OrderBy(DelegateCache.Instance.IdentityInt).ToList());
        }
    }
    return components;
}

/// <summary>
/// Iterative depth-first search. A node can be pushed more than once; the visited check at pop
/// keeps it from being added twice. Sharing visited with FindComponents is what stops later starts
/// from repeating a component.
/// </summary>
public static void CollectComponent(int start, HashSet<int> visited, List<int> component, Dictionary<int, HashSet<int>> adjacency)
{
    var stack = new Stack<int>();
    stack.Push(start);
    while (stack.Count > 0)
    {
        var node = stack.Pop();
        if (!visited.Contains(node))
        {
            visited.Add(node);
            component.Add(node);
            foreach (var neighbour in adjacency[node])
            {
                if (!visited.Contains(neighbour))
                {
                    stack.Push(neighbour);
                }
            }
        }
    }
}

/// <summary>
/// Keeps the same array instances for pairs whose two cells are joined by a path, in input order.
/// </summary>
public static List<int[]> FilterReachableEdges(List<int[]> pairs, Dictionary<int, HashSet<int>> adjacency)
{
    var reachable = new List<int[]>();
    foreach (var pair in pairs)
    {
        var from = pair[0];
        var to = pair[1];
        if (HasPath(from, to, adjacency))
        {
            reachable.Add(pair);
        }
    }
    return reachable;
}

/// <summary>
/// Breadth-first search that returns false if either cell is not a node. When from equals to and is
/// a node, the first dequeue returns true.
/// </summary>
public static bool HasPath(int from, int to, Dictionary<int, HashSet<int>> adjacency)
{
    if (!adjacency.ContainsKey(from) || !adjacency.ContainsKey(to))
    {
        return false;
    }
    var visited = new HashSet<int>();
    var queue = new Queue<int>();
    queue.Enqueue(from);
    visited.Add(from);
    while (queue.Count > 0)
    {
        var node = queue.Dequeue();
        if (node == to)
        {
            return true;
        }
        foreach (var neighbour in adjacency[node])
        {
            if (!visited.Contains(neighbour))
            {
                visited.Add(neighbour);
                queue.Enqueue(neighbour);
            }
        }
    }
    return false;
}
}
}
