/*
 * Groups the sides of a graph model into structures and settles relationships between them.
 * FindRingSets compares every pair of sides through per-tag vertex, weight, cost and component
 * data. It records touching pairs as contacts and joining pairs as inflections, then prunes the
 * inflection graph. It merges linked sides into structures and writes the regrouped layers, side
 * indices and offsets back into the graph. CollectPairs builds a bounding box per cell and pairs
 * tags from different sides whose boxes overlap and that occlude each other both ways.
 * BuildRingMap finds structures that list each other in the adjacency sets, keeps one direction
 * for each pair and gathers flip candidates for the dropped direction.
 */
using System.Collections.Generic;
using System.Linq;
using g4;

namespace App.MeshIO
{
    /// <summary>
    /// Contains functions for detecting adjacency (sides touch) and inflection (sides join at an edge) relationships between pairs of sides.
    /// </summary>
    public static partial class GeometryUtils
    {
        /// <summary>
        /// Joins sides that are connected by inflection relationships into structures and rebuilds the model's side lists accordingly.
        /// </summary>
        /// <returns>
        /// The updated model and the adjacency sets regrouped by the new structures.
        /// </returns>
        public static (GraphModel.Graph, List<HashSet<int>>) FindRingSets(GraphModel.Graph graph, GraphModel.Adjacency mesh, List<HashSet<int>> precedence)
        {
            // data gathers the mesh arrays so the Get delegates on it can look up a tag's
            // vertices, weights, costs and components. precedence is stored by reference and
            // passed to BuildAdjacency at the end.
            var data = new AdjacencyData();
            data.AdjacencySets = precedence;
            data.Components = mesh.GetFaces();
            int count = graph.GetGroupCount();
            var sides = graph.GetLayers();
            data.FirstCosts = mesh.GetFacesA();
            data.SecondCosts = mesh.GetFacesB();
            data.FirstWeights = mesh.GetFacesC();
            data.SecondWeights = mesh.GetFacesD();
            data.FirstVertices = mesh.GetTopFaces();
            data.SecondVertices = mesh.GetBottomFaces();
            int[] sideIndices = graph.GetCellGroups();
            int[] offsets = graph.GetCellStrips();
            // From here on the outlines of each side are read from sideCopies. sides is emptied so
            // it can be refilled with one entry per merged structure at the end.
            var sideCopies = sides.Select(DelegateCache.Instance.CopyNestedListsA).ToList();
            sides.Clear();

            var inflections = new List<int[]>();
            var contacts = new List<int[]>();

            // Each unordered pair of sides is compared once (i < j), so the work grows with the
            // square of count.
            for (var i = 0; i < count; i++)
            {
                for (var j = i + 1; j < count; j++)
                {
                    // get the point tags in the two candidate sides
                    var firstTags = sideCopies[i].Where(DelegateCache.Instance.ListIsNonEmptyB).SelectMany(DelegateCache.Instance.ListAsSequenceB).ToList();
                    var secondTags = sideCopies[j].Where(DelegateCache.Instance.ListIsNonEmptyC).SelectMany(DelegateCache.Instance.ListAsSequenceC).ToList();

                    // Vertices and components come from the tags through data. A tag can map to
                    // several components, hence SelectMany. Weights and costs are one value per
                    // tag and are deduplicated.
                    var firstVerticesA = firstTags.Select(data.GetFirstVertex).ToList();
                    var firstVerticesB = secondTags.Select(data.GetFirstVertexB).ToList();
                    var secondVerticesA = firstTags.Select(data.GetSecondVertex).ToList();
                    var secondVerticesB = secondTags.Select(data.GetSecondVertexB).ToList();

                    var firstComponentsA = firstTags.SelectMany(data.GetComponentOfFirst).ToList();
                    var firstComponentsB = secondTags.SelectMany(data.GetComponentOfFirstB).ToList();
                    var secondComponentsA = firstTags.SelectMany(data.GetComponentOfSecond).ToList();
                    var secondComponentsB = secondTags.SelectMany(data.GetComponentOfSecondB).ToList();

                    var firstWeightsA = firstTags.Select(data.GetFirstWeight).Distinct().ToList();
                    var secondWeightsA = firstTags.Select(data.GetSecondWeight).Distinct().ToList();
                    var firstCostsA = firstTags.Select(data.GetFirstCost).Distinct().ToList();
                    var secondCostsA = firstTags.Select(data.GetSecondCost).Distinct().ToList();
                    var firstWeightsB = secondTags.Select(data.GetFirstWeightB).Distinct().ToList();
                    var secondWeightsB = secondTags.Select(data.GetSecondWeightB).Distinct().ToList();
                    var firstCostsB = secondTags.Select(data.GetFirstCostB).Distinct().ToList();
                    var secondCostsB = secondTags.Select(data.GetSecondCostB).Distinct().ToList();

                    // and form superlists
                    var valuesA = firstWeightsA.Concat(secondWeightsA).Concat(firstCostsA).Concat(secondCostsA).Distinct().ToList();
                    var valuesB = firstWeightsB.Concat(secondWeightsB).Concat(firstCostsB).Concat(secondCostsB).Distinct().ToList();

                    // Sides touch when a first or second vertex of either side appears among the
                    // other side's weight and cost values. For example, if a vertex of side i
                    // equals a cost of side j, shared is non-empty and {i, j} becomes a contact.
                    var sharedFirstA = firstVerticesA.Intersect(valuesB).ToList();
                    var sharedSecondA = secondVerticesA.Intersect(valuesB).ToList();
                    var sharedFirstB = firstVerticesB.Intersect(valuesA).ToList();
                    var sharedSecondB = secondVerticesB.Intersect(valuesA).ToList();
                    var shared = sharedFirstA.Concat(sharedSecondA).Concat(sharedFirstB).Concat(sharedSecondB).Distinct().ToList();

                    // if shared values exist, the sides touch
                    if (shared.Count != 0)
                    {
                        contacts.Add(new[] { i, j });
                    }

                    var commonFirst = firstComponentsA.Intersect(firstComponentsB).ToList();
                    var commonSecond = secondComponentsA.Intersect(secondComponentsB).ToList();
                    // An inflection needs at least two common first components, at least two
                    // common second components and no shared value, so a pair is never both a
                    // contact and an inflection.
                    if (commonFirst.Count > 1 && commonSecond.Count > 1 && shared.Count == 0)
                    {
                        inflections.Add(new[] { i, j });
                    }
                }
            }

            // links is an undirected graph over side indices. Each inflection adds both
            // directions, and a side is a key only while it has at least one link.
            var links = new Dictionary<int, HashSet<int>>();
            foreach (var inflection in inflections)
            {
                if (!links.ContainsKey(inflection[0]))
                {
                    links[inflection[0]] = new HashSet<int>();
                }

                if (!links.ContainsKey(inflection[1]))
                {
                    links[inflection[1]] = new HashSet<int>();
                }

                links[inflection[0]].Add(inflection[1]);
                links[inflection[1]].Add(inflection[0]);
            }

            // Within each connected component, an inflection whose two sides have a common
            // neighbour inside that component is dropped, and a side left with no links loses its
            // key. The components are computed before any removal, so they stay fixed while this
            // runs.
            foreach (var component in FindComponents(links))
            {
                var filter = new PairFilter();
                filter.AllowedIds = new HashSet<int>(component);
                foreach (var inflection in inflections.Where(filter.ContainsBothIds).ToList())
                {
                    var first = inflection[0];
                    var second = inflection[1];
                    if (data.HasCommonNeighbour(first, second, filter.AllowedIds))
                    {
                        // remove the inflection
                        links[first].Remove(second);
                        links[second].Remove(first);

                        if (links[first].Count == 0)
                        {
                            links.Remove(first);
                        }

                        if (links.ContainsKey(second) && links[second].Count == 0)
                        {
                            links.Remove(second);
                        }
                    }
                }
            }

            // Each round picks the side that appears most often among the contacts still returned
            // by FilterReachableEdges and cuts some of its links. The loop stops only when that
            // call returns no contacts.
            while (true)
            {
                var builder = new IntersectionBuilder();
                var openContacts = FilterReachableEdges(contacts, links);
                if (openContacts.Count == 0)
                {
                    break;
                }

                // number of times each side appears in the remaining contacts
                var counts = new Dictionary<int, int>();
                foreach (var contact in openContacts)
                {
                    if (!counts.ContainsKey(contact[0])) counts[contact[0]] = 0;
                    if (!counts.ContainsKey(contact[1])) counts[contact[1]] = 0;

                    counts[contact[0]]++;
                    counts[contact[1]]++;
                }

                // root is the key with the highest count. With contacts {0,1}, {0,2}, {1,2} and
                // {0,3}, the counts are 0:3, 1:2, 2:2 and 3:1, so root is 0.
                var root = counts.OrderByDescending(DelegateCache.Instance.PairValue).First().Key;

                builder.ReferenceItems = links.ContainsKey(root) ? links[root].ToList() : new List<int>();

                // trial is a copy of links with its own sets, so the trial cut of root's links
                // below leaves links untouched until the groups are known.
                var trial = links.ToDictionary(DelegateCache.Instance.PairKeyOfSets, DelegateCache.Instance.CloneSetOfPair);

                foreach (var tip in builder.ReferenceItems)
                {
                    trial[root].Remove(tip);
                    trial[tip].Remove(root);
                }

                if (trial[root].Count == 0)
                {
                    trial.Remove(root);
                }

                // After root is cut off in trial, each remaining component goes through
                // BuildIntersection with root's former neighbours as ReferenceItems. Only results
                // that pass PairHasItems are kept.
                var groups = FindComponents(trial).Select(builder.BuildIntersection).Where(DelegateCache.Instance.PairHasItems).ToList();

                // Only the neighbours named by the kept groups are unlinked from root in links
                // itself, and keys with no links left are removed.
                foreach (var tip in groups.SelectMany(DelegateCache.Instance.GetPairListB).Distinct().ToList())
                {
                    links[root].Remove(tip);
                    links[tip].Remove(root);
                    if (links[root].Count == 0)
                    {
                        links.Remove(root);
                    }

                    if (links[tip].Count == 0)
                    {
                        links.Remove(tip);
                    }
                }
            }

            // Every side ends up in exactly one list: the components of the remaining links, plus
            // a singleton for each side that is in none of them.
            var structures = FindComponents(links);
            var allSides = new HashSet<int>(Enumerable.Range(0, count));
            var joinedSides = new HashSet<int>(structures.SelectMany(DelegateCache.Instance.ListAsSequenceD));
            var singleSides = allSides.Except(joinedSides).ToList();
            foreach (var side in singleSides)
            {
                structures.Add(new List<int>() { side });
            }

            // Inflections whose two sides both started as singletons merge their lists. FindIndex
            // finds whichever list now holds a side, so merges chain: with inflections {4,5} and
            // {5,6} among singletons, [4] and [5] become [4,5], then [4,5] and [6] become [4,5,6].
            foreach (var inflection in inflections)
            {
                var checker = new NeighbourChecker();
                checker.PrimaryId = inflection[0];
                checker.SecondaryId = inflection[1];
                if (singleSides.Contains(checker.PrimaryId) && singleSides.Contains(checker.SecondaryId))
                {
                    var firstIndex = structures.FindIndex(checker.ContainsPrimary);
                    var secondIndex = structures.FindIndex(checker.ContainsSecondary);

                    if (firstIndex != -1 && secondIndex != -1 && firstIndex != secondIndex)
                    {
                        // Merge the two lists
                        structures[firstIndex].AddRange(structures[secondIndex]);
                        structures.RemoveAt(secondIndex);
                    }
                }
            }

            // Sorting by the smallest member fixes the new structure numbers, which are the values
            // written into sideIndices.
            structures = structures.OrderBy(DelegateCache.Instance.ListMinimumB).ToList();

            // The outlines of a structure's sides are concatenated, skipping empty ones. Each
            // tag's offset is shifted by the outlines already added from earlier sides, because
            // the tag loop runs before that side's own outlines are appended. For example, in
            // structure [2, 7] where side 2 has three non-empty outlines, every tag of side 7 gets
            // its offset plus 3.
            for (var index = 0; index < structures.Count; index++)
            {
                var joined = new List<List<int>>();
                foreach (var face in structures[index])
                {
                    foreach (var tag in sideCopies[face].Where(DelegateCache.Instance.ListIsNonEmptyD).SelectMany(DelegateCache.Instance.ListAsSequenceE).ToList())
                    {
                        sideIndices[tag] = index;
                        offsets[tag] += joined.Count;
                    }

                    foreach (var outline in sideCopies[face].Where(DelegateCache.Instance.ListIsNonEmptyE))
                    {
                        joined.Add(new List<int>(outline));
                    }
                }

                sides.Add(joined);
            }

            // count is now the number of structures.
            count = sides.Count;
            graph.SetLayers(sides);
            graph.SetGroupCount(count);
            graph.SetCellGroups(sideIndices);
            graph.SetCellStrips(offsets);

            // BuildAdjacency receives the sorted structure lists, the same ones that define the
            // new layers.
            var regrouped = BuildAdjacency(data.AdjacencySets, structures);
            return (graph, regrouped);
        }

        /// <summary>
        /// Collects the pairs of faces from different sides whose bounds overlap and that occlude each other in both directions.
        /// </summary>
        public static List<GraphModel.RingMatch> CollectPairs(GraphModel.Graph graph, GraphModel.Adjacency mesh)
        {
            // tester holds the mesh arrays and per-cell boxes that BoxesOverlap and
            // TryFindOccluder read, so every field is set before the loops.
            var tester = new BoxOverlapTester();
            tester.Source = mesh;
            var matches = new List<GraphModel.RingMatch>();
            var sides = graph.GetLayers();
            tester.Adjacency = tester.Source.GetCellFaces();
            tester.FaceVertices = tester.Source.GetFaces();
            tester.Vertices = tester.Source.GetPoints();
            tester.Tolerance = 1e-06;
            tester.Boxes = new (double, double, double, double, double, double)[tester.Adjacency.Count];

            // Each cell's box spans the minimum and maximum x, y and z of the points reached from
            // its entries through GetNeighbours and GetVertex. A cell needs at least one point,
            // because Min and Max over an empty sequence throw.
            for (var i = 0; i < tester.Adjacency.Count; i++)
            {
                var points = tester.Adjacency[i].SelectMany(tester.GetNeighbours).Select(tester.GetVertex).ToList();
                tester.Boxes[i] = (
                    points.Min(DelegateCache.Instance.PointXValue),
                    points.Max(DelegateCache.Instance.PointXValueB),
                    points.Min(DelegateCache.Instance.PointYValue),
                    points.Max(DelegateCache.Instance.PointYValueB),
                    points.Min(DelegateCache.Instance.PointZValue),
                    points.Max(DelegateCache.Instance.PointZValueB));
            }

            // Every tag of one side is tested against every tag of each later side, so the cost is
            // the product of their tag counts, summed over all side pairs.
            for (var first = 0; first < sides.Count; first++)
            {
                for (var second = first + 1; second < sides.Count; second++)
                {
                    for (var firstOutline = 0; firstOutline < sides[first].Count; firstOutline++)
                    {
                        foreach (var firstTag in sides[first][firstOutline])
                        {
                            for (var secondOutline = 0; secondOutline < sides[second].Count; secondOutline++)
                            {
                                foreach (var secondTag in sides[second][secondOutline])
                                {
                                    // The box test runs first and short-circuits the occluder
                                    // searches. An occluder must be found in both directions, but
                                    // only the one found from firstTag toward secondTag is stored.
                                    if (tester.BoxesOverlap(firstTag, secondTag)
                                        && tester.TryFindOccluder(firstTag, secondTag, out var occluder, out var occluderIndex)
                                        && tester.TryFindOccluder(secondTag, firstTag, out _, out _))
                                    {
                                        matches.Add(new GraphModel.RingMatch
                                        {
                                            FirstGroup = first,
                                            SecondGroup = second,
                                            FirstTag = firstTag,
                                            SecondTag = secondTag,
                                            FirstOutline = firstOutline,
                                            SecondOutline = secondOutline,
                                            Occluder = occluder,
                                            OccluderIndex = occluderIndex
                                        });
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return matches;
        }

        /// <summary>
        /// Resolves every mutual adjacency between two structures into a single direction and collects the candidates for it.
        /// </summary>
        /// <param name="graph">
        /// The model 
        /// </param>
        /// <param name="cellMesh">
        /// The adjacency data of the model.
        /// </param>
        /// <param name="precedence">
        /// The adjacency sets of the structures.
        /// </param>
        /// <param name="keepAllCandidates">
        /// If keepAllCandidates is true, all candidates of each relationship are kept.
        /// If keepAllCandidates is false, only the first candidate of each relationship is kept.
        /// </param>
        public static GraphModel.RingSet BuildRingMap(GraphModel.Graph graph, GraphModel.Adjacency cellMesh, List<HashSet<int>> precedence, bool keepAllCandidates = true)
        {
            // mesh is passed by ref to CollectFlipCandidates, so both directions of each pair read
            // the same fields set below.
            var mesh = default(MeshData);
            mesh.Topology = cellMesh;

            var act = new GraphModel.RingSet();
            // Precedence is the caller's list itself. ReducedPrecedence is built from it through
            // CloneSet, and only ReducedPrecedence is edited below.
            act.Precedence = precedence;
            act.ReducedPrecedence = precedence.Select(DelegateCache.Instance.CloneSet).ToList();

            for (var i = 0; i < act.Precedence.Count; i++)
            {
                foreach (var j in act.Precedence[i])
                {
                    // A pair counts only when each set lists the other, and j > i records it once.
                    // Every member of a set must be a valid index into precedence.
                    if (j > i && act.Precedence[j].Contains(i))
                    {
                        act.MutualPairs.Add(new[] { i, j });
                    }
                }
            }

            mesh.Layers = graph.GetLayers();
            mesh.Faces = mesh.Topology.GetCellFaces();
            mesh.Cells = mesh.Topology.GetFaces();
            mesh.Positions = mesh.Topology.GetPoints();
            mesh.Area = 1e-06;

            // For each mutual pair exactly one direction is removed from ReducedPrecedence, so the
            // pair is no longer mutual there. The removed entry and the kept candidates belong to
            // the same direction: removing x from ReducedPrecedence[y] drops y toward x, whose
            // candidates are the backward list.
            foreach (var structureTuple in act.MutualPairs)
            {
                var x = structureTuple[0];
                var y = structureTuple[1];
                var forward = CollectFlipCandidates(x, y, ref mesh);
                var backward = CollectFlipCandidates(y, x, ref mesh);

                List<GraphModel.FlipCandidate> chosen;
                // On a tie, or when forward has more candidates, x is removed from ReducedPrecedence[y] and the
                // backward list is kept. For example, forward 3 and backward 1 keeps the single
                // backward candidate.
                if (forward.Count >= backward.Count)
                {
                    act.ReducedPrecedence[y].Remove(x);
                    chosen = backward;
                }
                else
                {
                    act.ReducedPrecedence[x].Remove(y);
                    chosen = forward;
                }

                // With keepAllCandidates false only the first candidate of chosen is added, and a
                // pair whose chosen list is empty adds nothing.
                if (keepAllCandidates)
                {
                    act.FlipCandidates.AddRange(chosen);
                }
                else if (chosen.Count > 0)
                {
                    act.FlipCandidates.Add(chosen[0]);
                }
            }

            return act;
        }
    }
}
