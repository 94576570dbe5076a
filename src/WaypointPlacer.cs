/*
 * Builds traffic and spawn data in the editor from road and sidewalk meshes, run through the
 * component's context menu. PlaceSpawnPoints deactivates existing layer-16 objects. It then places
 * and thins pedestrian and car spawn points at the midpoints of long sidewalk triangle sides. Next
 * it places two waypoints across each road-sized triangle, marks each by its paired neighbour's
 * position, links them into a directed graph with raycasts and merges straight chains. Every pass
 * finds placed objects through layer-16 physics queries on their colliders, so colliders are
 * removed only after the last pass that needs them.
 */
using System.Collections.Generic;
using UnityEngine;

public class WaypointPlacer : MonoBehaviour
{
    [SerializeField]
    private GameObject _trafficWayPointPrefab;

    [SerializeField]
    private GameObject _carSpawnPlacePrefab;

    [SerializeField]
    private GameObject _footpassangerSpawnPlacePrefab;

    [SerializeField]
    private GameObject _waypointsContainer;

    [SerializeField]
    private GameObject _carPlacesContainer;

    [SerializeField]
    private GameObject _footpassangerSpawnPointsContainer;

    [SerializeField]
    private GameObject _roads;

    [SerializeField]
    private GameObject _sideWalks;

    /// <summary>
    /// Road and sidewalk meshes and their triangles in world space, rebuilt on each
    /// PlaceSpawnPoints run.
    /// </summary>
    private Mesh _roadsMesh;

    private Mesh _sidewalksMesh;

    private Triangle[] _meshTriangles;

    private Triangle[] _sidewalksMeshTriangles;

    /// <summary>
    /// Objects created by the last run; the reduction passes destroy some entries, which then
    /// compare equal to null, so every loop over these lists checks for null.
    /// </summary>
    private List<GameObject> _waypointList = new List<GameObject>();

    private List<GameObject> _carSpawnPlacesList = new List<GameObject>();

    private List<GameObject> _footpassangersSpawnPointsList = new List<GameObject>();

    /// <summary>
    /// Number of ReductWayPoints passes over the waypoint list.
    /// </summary>
    [SerializeField]
    private int _waypointsReductionScale = 6;

    /// <summary>
    /// Road width and segment length in world units: they select road triangles, set the pairing
    /// radius in MarkWaypoints and, as _roadLength * 6 / 4 (30 by default), the link ray distance.
    /// </summary>
    [SerializeField]
    private float _roadWidth = 14.6f;

    [SerializeField]
    private float _roadLength = 20f;

    /// <summary>
    /// Radii for ReduceSpawnPoinCount: other layer-16 objects within this distance of a kept point
    /// are destroyed.
    /// </summary>
    [SerializeField]
    private float _footpassangerSpawnPointsReductionScale = 20f;

    [SerializeField]
    private float _carPlacesReductionScale = 40f;

#region MonoBehaviour
    /// <summary>
    /// Placing car and footpassanger spawn points; placing, connecting and reducing waypoints.
    /// </summary>
    [ContextMenu("PlaceSpawnPoints")]
    private void PlaceSpawnPoints()
    {
        // FindObjectsOfType returns only active objects, so layer-16 objects that are already
        // inactive are not collected and are not reactivated at the end.
        Collider[] sceneColliders = (Collider[])FindObjectsOfType(typeof(Collider));

        List<GameObject> temporaryDisabledColliders = new List<GameObject>();

        foreach (Collider collider in sceneColliders)
        {
            // Layer 16 is compared as a layer index here, and the physics calls below pass the
            // matching layer mask for layer 16.
            if (collider.gameObject.layer == 16)
                temporaryDisabledColliders.Add(collider.gameObject);
        }

        // Hiding pre-existing layer-16 objects keeps them out of the layer-16 raycasts and overlap
        // spheres, which must see only points placed in this run, and out of the sidewalk raycast,
        // which tests every layer.
        SetActiveGameObjects(temporaryDisabledColliders, false);

        // Spawn points come first and lose their colliders inside this call, so the later waypoint
        // queries on layer 16 do not see them.
        PlaceFootPassangerAndCarSpawnPoints();

        PlaceWaypoints();

        // Counts are logged before the CarSpawnPlace components are removed below, so car spawn
        // places are still found.
        Debug.Log(string.Format("The number of footpassangerSpawnPoints is {0}", FindObjectsOfType<Peshehod_mark>().Length));
        Debug.Log(string.Format("The number of carSpawnPlaces is {0}", FindObjectsOfType<CarSpawnPlace>().Length));
        Debug.Log(string.Format("The number of waypoints is {0}", FindObjectsOfType<CarWayPoint>().Length));

        // Only the CarSpawnPlace component is removed; the car spawn GameObjects stay in the scene
        // and in the list.
        foreach (GameObject carSpawnPlace in _carSpawnPlacesList)
        {
            if (carSpawnPlace != null)
                DestroyImmediate(carSpawnPlace.GetComponent<CarSpawnPlace>());
        }

        SetActiveGameObjects(temporaryDisabledColliders, true);
    }

    private void SetActiveGameObjects(List<GameObject> listToActivate, bool activate)
    {
        foreach (var go in listToActivate)
        {
            go.SetActive(activate);
        }
    }
#endregion

#region Placing waypoints methods
    private void PlaceWaypoints()
    {
        //get all the vertices of all the car roads and generate triangle data
        _roadsMesh = _roads.GetComponent<MeshFilter>().sharedMesh;
        // Mesh.triangles stores three vertex indices per triangle, so 12 indices give 4 Triangles;
        // TransformVector plus transform.position applies rotation, scale and position, the same
        // result as TransformPoint.
        _meshTriangles = new Triangle[_roadsMesh.triangles.Length / 3];

        for (int i = 0; i < _roadsMesh.triangles.Length / 3; i++)
        {
            _meshTriangles[i] = new Triangle(
                _roads.transform.TransformVector(_roadsMesh.vertices[_roadsMesh.triangles[i * 3]]) + _roads.transform.position,
                _roads.transform.TransformVector(_roadsMesh.vertices[_roadsMesh.triangles[(i * 3) + 1]]) + _roads.transform.position,
                _roads.transform.TransformVector(_roadsMesh.vertices[_roadsMesh.triangles[(i * 3) + 2]]) + _roads.transform.position
            );
        }

        _waypointList = new List<GameObject>();

        //place waypoints on car roads
        foreach (Triangle triangle in _meshTriangles)
        {
            // With the defaults a triangle qualifies when its shortest side exceeds 13.6 and its
            // longest exceeds 21, which fits half of a road-width by road-length quad.
            if (triangle.MinSide.sideLength > _roadWidth - 1 && triangle.MaxSide.sideLength > _roadLength + 1)
            {
                // Если не попали на коллайдер, то спавним.
                if (!Physics.Raycast(triangle.MinSide.firstPoint + (triangle.MinSide.secondPoint - triangle.MinSide.firstPoint) * 0.8f / 3 + 50 * Vector3.up, Vector3.down, 100, 1 << 16))
                {
                    // Points sit at 0.8/3 and 2.2/3 along the shortest side, about 3.9 and 10.7
                    // units in on a 14.6-wide road. The fractions mirror each other, so a side
                    // shared by two triangles gives the same two spots whichever end is
                    // firstPoint, and the downward layer-16 ray skips spots already taken. Each
                    // point is lifted by half the prefab's x scale.
                    GameObject newWaypoint = Instantiate(
                        _trafficWayPointPrefab,
                        triangle.MinSide.firstPoint + (triangle.MinSide.secondPoint - triangle.MinSide.firstPoint) * 0.8f / 3 + 0.5f * Vector3.up * _trafficWayPointPrefab.transform.lossyScale.x, Quaternion.identity
                    );
                    newWaypoint.transform.SetParent(_waypointsContainer.transform);
                    // Names include the local position so waypoints at different spots get
                    // different names.
                    newWaypoint.name = string.Format("trafficWayPoint{0}", newWaypoint.transform.localPosition);
                    _waypointList.Add(newWaypoint);
                }

                // То же самое.
                if (!Physics.Raycast(triangle.MinSide.firstPoint + (triangle.MinSide.secondPoint - triangle.MinSide.firstPoint) * 2.2f / 3 + 50 * Vector3.up, Vector3.down, 100, 1 << 16))
                {
                    GameObject newWaypoint = Instantiate(
                        _trafficWayPointPrefab,
                        triangle.MinSide.firstPoint + (triangle.MinSide.secondPoint - triangle.MinSide.firstPoint) * 2.2f / 3 + 0.5f * Vector3.up * _trafficWayPointPrefab.transform.lossyScale.x, Quaternion.identity
                    );
                    newWaypoint.transform.SetParent(_waypointsContainer.transform);
                    newWaypoint.name = string.Format("trafficWayPoint{0}", newWaypoint.transform.localPosition);
                    _waypointList.Add(newWaypoint);
                }
            }
        }

        // Order matters: LinkWaypoints reads the marks, ReductWayPoints reads the links, and all
        // three rely on the waypoint colliders that are removed afterwards.
        MarkWaypoints();

        LinkWaypoints();

        for (int i = 0; i < _waypointsReductionScale; i++)
        {
            ReductWayPoints();
        }

        RemoveColliders(_waypointList);
    }

    private void MarkWaypoints()
    {
        foreach (GameObject waypoint in _waypointList)
        {
            // The two lane points lie 1.4/3 of the road width apart (6.81 with width 14.6); the
            // radius is that spacing less half the prefab scale, so a waypoint should find its own
            // collider and its partner's.
            Collider[] nearestWaypoints = Physics.OverlapSphere(
                waypoint.transform.position,
                _roadWidth * 1.4f / 3 - 0.5f * _trafficWayPointPrefab.transform.transform.lossyScale.x, 1 << 16
            );

            // Exactly two hits means the point itself plus its partner; any other count is logged
            // and no mark is set from this iteration, though the point can still be marked as
            // another point's partner.
            if (nearestWaypoints.Length == 2)
            {
                GameObject another;
                if (nearestWaypoints[0].gameObject.Equals(waypoint))
                    another = nearestWaypoints[1].gameObject;
                else
                    another = nearestWaypoints[0].gameObject;

                // Each pair is seen from both sides, but only the point whose z, or x, is larger
                // by more than 0.01 assigns marks. The first mark a point receives sticks, so for
                // a pair differing on both axes the result depends on list order.
                if (waypoint.transform.position.z - another.transform.position.z > 0.01f)
                {

                    MarkWaypoint(waypoint, CarWayPoint.Mark.upper);
                    MarkWaypoint(another, CarWayPoint.Mark.down);
                }

                if (waypoint.transform.position.x - another.transform.position.x > 0.01f)
                {

                    MarkWaypoint(waypoint, CarWayPoint.Mark.right);
                    MarkWaypoint(another, CarWayPoint.Mark.left);
                }
            }
            else
                Debug.Log(string.Format("false, {0} nearest colliders in position {1}", nearestWaypoints.Length, waypoint.transform.localPosition));
        }
    }

    /// <summary>
    /// Writes only while the mark is still none, unless rewriteMarks is true; no call in this class
    /// passes true.
    /// </summary>
    private void MarkWaypoint(GameObject waypoint, CarWayPoint.Mark mark, bool rewriteMarks = false)
    {
        if (waypoint.GetComponent<CarWayPoint>().mark == CarWayPoint.Mark.none || rewriteMarks)
            waypoint.GetComponent<CarWayPoint>().mark = mark;
    }

    /// <summary>
    /// Each marked point casts up to three rays of length _roadLength * 6 / 4 on layer 16: two
    /// diagonals and one straight ray, linking to each waypoint hit. Upper points look toward -x,
    /// down toward +x, left toward -z and right toward +z. When the straight ray misses and nothing
    /// is linked yet, one sideways ray is tried instead. Unmarked points get no links.
    /// </summary>
    private void LinkWaypoints()
    {
        foreach (GameObject currentWaypoint in _waypointList)
        {
            RaycastHit raycastHit;
            Collider collider;

            switch (currentWaypoint.GetComponent<CarWayPoint>().mark)
            {
                case CarWayPoint.Mark.upper:
                    raycastHit = new RaycastHit();
                    // A ray starting inside the waypoint's own collider does not report that
                    // collider, so a hit is another waypoint.
                    Physics.Raycast(currentWaypoint.transform.position, new Vector3(-1, 0, 1), out raycastHit, _roadLength * 6 / 4, 1 << 16);
                    collider = raycastHit.collider;
                    if (collider != null)
                        LinkTwoWaypoints(currentWaypoint, collider.gameObject);

                    Physics.Raycast(currentWaypoint.transform.position, new Vector3(-1, 0, -1), out raycastHit, _roadLength * 6 / 4, 1 << 16);
                    collider = raycastHit.collider;
                    if (collider != null)
                        LinkTwoWaypoints(currentWaypoint, collider.gameObject);

                    Physics.Raycast(currentWaypoint.transform.position, Vector3.left, out raycastHit, _roadLength * 6 / 4, 1 << 16);
                    collider = raycastHit.collider;
                    if (collider != null)
                        LinkTwoWaypoints(currentWaypoint, collider.gameObject);
                    else if (currentWaypoint.GetComponent<CarWayPoint>().list_otm.Count == 0)
                    {
                        Physics.Raycast(currentWaypoint.transform.position, Vector3.back, out raycastHit, _roadLength * 6 / 4, 1 << 16);
                        collider = raycastHit.collider;
                        if (collider != null)
                            LinkTwoWaypoints(currentWaypoint, collider.gameObject);
                    }
                    break;
                case CarWayPoint.Mark.down:
                    raycastHit = new RaycastHit();
                    Physics.Raycast(currentWaypoint.transform.position, new Vector3(1, 0, 1), out raycastHit, _roadLength * 6 / 4, 1 << 16);
                    collider = raycastHit.collider;
                    if (collider != null)
                        LinkTwoWaypoints(currentWaypoint, collider.gameObject);

                    Physics.Raycast(currentWaypoint.transform.position, new Vector3(1, 0, -1), out raycastHit, _roadLength * 6 / 4, 1 << 16);
                    collider = raycastHit.collider;
                    if (collider != null)
                        LinkTwoWaypoints(currentWaypoint, collider.gameObject);


                    Physics.Raycast(currentWaypoint.transform.position, Vector3.right, out raycastHit, _roadLength * 6 / 4, 1 << 16);
                    collider = raycastHit.collider;
                    if (collider != null)
                        LinkTwoWaypoints(currentWaypoint, collider.gameObject);
                    else if (currentWaypoint.GetComponent<CarWayPoint>().list_otm.Count == 0)
                    {
                        Physics.Raycast(currentWaypoint.transform.position, Vector3.forward, out raycastHit, _roadLength * 6 / 4, 1 << 16);
                        collider = raycastHit.collider;
                        if (collider != null)
                            LinkTwoWaypoints(currentWaypoint, collider.gameObject);
                    }
                    break;
                case CarWayPoint.Mark.left:
                    raycastHit = new RaycastHit();
                    Physics.Raycast(currentWaypoint.transform.position, new Vector3(-1, 0, -1), out raycastHit, _roadLength * 6 / 4, 1 << 16);
                    collider = raycastHit.collider;
                    if (collider != null)
                        LinkTwoWaypoints(currentWaypoint, collider.gameObject);

                    Physics.Raycast(currentWaypoint.transform.position, new Vector3(1, 0, -1), out raycastHit, _roadLength * 6 / 4, 1 << 16);
                    collider = raycastHit.collider;
                    if (collider != null)
                        LinkTwoWaypoints(currentWaypoint, collider.gameObject);

                    Physics.Raycast(currentWaypoint.transform.position, Vector3.back, out raycastHit, _roadLength * 6 / 4, 1 << 16);
                    collider = raycastHit.collider;
                    if (collider != null)
                        LinkTwoWaypoints(currentWaypoint, collider.gameObject);
                    else if (currentWaypoint.GetComponent<CarWayPoint>().list_otm.Count == 0)
                    {
                        Physics.Raycast(currentWaypoint.transform.position, Vector3.right, out raycastHit, _roadLength * 6 / 4, 1 << 16);
                        collider = raycastHit.collider;
                        if (collider != null)
                            LinkTwoWaypoints(currentWaypoint, collider.gameObject);
                    }
                    break;
                case CarWayPoint.Mark.right:
                    raycastHit = new RaycastHit();
                    Physics.Raycast(currentWaypoint.transform.position, new Vector3(-1, 0, 1), out raycastHit, _roadLength * 6 / 4, 1 << 16);
                    collider = raycastHit.collider;
                    if (collider != null)
                        LinkTwoWaypoints(currentWaypoint, collider.gameObject);

                    Physics.Raycast(currentWaypoint.transform.position, new Vector3(1, 0, 1), out raycastHit, _roadLength * 6 / 4, 1 << 16);
                    collider = raycastHit.collider;
                    if (collider != null)
                        LinkTwoWaypoints(currentWaypoint, collider.gameObject);

                    Physics.Raycast(currentWaypoint.transform.position, Vector3.forward, out raycastHit, _roadLength * 6 / 4, 1 << 16);
                    collider = raycastHit.collider;
                    if (collider != null)
                        LinkTwoWaypoints(currentWaypoint, collider.gameObject);
                    else if (currentWaypoint.GetComponent<CarWayPoint>().list_otm.Count == 0)
                    {
                        Physics.Raycast(currentWaypoint.transform.position, Vector3.left, out raycastHit, _roadLength * 6 / 4, 1 << 16);
                        collider = raycastHit.collider;
                        if (collider != null)
                            LinkTwoWaypoints(currentWaypoint, collider.gameObject);
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Destroyed entries compare equal to null and are skipped.
    /// </summary>
    private void RemoveColliders(List<GameObject> toRemove)
    {
        foreach (var go in toRemove)
        {
            if (go != null)
                DestroyImmediate(go.GetComponent<Collider>());
        }
    }

    /// <summary>
    /// Adds to as a successor of form in list_otm and form as a predecessor of to in
    /// _previousWaypoints, without duplicates; the backward link is written only when the forward
    /// one is new.
    /// </summary>
    private void LinkTwoWaypoints(GameObject form, GameObject to)
    {
        if (!form.GetComponent<CarWayPoint>().list_otm.Contains(to.GetComponent<CarWayPoint>()))
        {
            form.GetComponent<CarWayPoint>().list_otm.Add(to.GetComponent<CarWayPoint>());
            if (!to.GetComponent<CarWayPoint>()._previousWaypoints.Contains(form.GetComponent<CarWayPoint>()))
                to.GetComponent<CarWayPoint>()._previousWaypoints.Add(form.GetComponent<CarWayPoint>());
        }
    }

    /// <summary>
    /// Removes a point with exactly one successor and one predecessor when all three share x, or
    /// all share z, within 0.1. For example, A(0,0,0) to B(0,0,10) to C(0,0,20) becomes A to C and
    /// B is destroyed. Destroyed entries read as null later in this pass and in further passes.
    /// </summary>
    private void ReductWayPoints()
    {

        for (int i = 0; i < _waypointList.Count; i++)
        {
            
            if (_waypointList[i] != null)
            {
                CarWayPoint wayPoint = _waypointList[i].GetComponent<CarWayPoint>();

                if (wayPoint.list_otm.Count == 1 && wayPoint._previousWaypoints.Count == 1)
                {
                    if
                    (
                            (
                                Mathf.Abs(wayPoint.transform.position.x - wayPoint.list_otm[0].transform.position.x) < 0.1f &&
                                Mathf.Abs(wayPoint.transform.position.x - wayPoint._previousWaypoints[0].transform.position.x) < 0.1f
                            )
                            ||
                            (
                                Mathf.Abs(wayPoint.transform.position.z - wayPoint.list_otm[0].transform.position.z) < 0.1f &&
                                Mathf.Abs(wayPoint.transform.position.z - wayPoint._previousWaypoints[0].transform.position.z) < 0.1f)
                            //проверка x и z-координат всех трех точек
                    ) 
                    {
                        // обновл всех из своих списков на соседей
                        wayPoint._previousWaypoints[0].list_otm.Remove(wayPoint);
                        // Both neighbours are rewired to each other before the point is destroyed,
                        // so neither keeps a reference to it.
                        wayPoint._previousWaypoints[0].list_otm.Add(wayPoint.list_otm[0]);

                        wayPoint.list_otm[0]._previousWaypoints.Remove(wayPoint);
                        wayPoint.list_otm[0]._previousWaypoints.Add(wayPoint._previousWaypoints[0]);

                        DestroyImmediate(wayPoint.gameObject);
                    }
                }
            }
        }
    }

    private void RefreshWayPoints()
    {
    }
    # endregion

    /// <summary>
    /// World-space triangle that finds its three sides and its shortest and longest side once, at
    /// construction.
    /// </summary>
    private class Triangle
    {

		public class Side
		{
			public float sideLength;
			public Vector3 firstPoint = Vector3.zero;
			public Vector3 secondPoint = Vector3.zero;
			
			public Side(Vector3 firstPoint, Vector3 secondPoint)
			{
			    this.firstPoint = firstPoint;
				this.secondPoint = secondPoint;
				this.sideLength = (firstPoint - secondPoint).magnitude;
			}

            /// <summary>
            /// Sides compare by length only; C# requires the &lt; and &gt; operators to be declared
            /// as a pair.
            /// </summary>
            public static bool operator <(Side side1, Side side2)
            {
                return side1.sideLength < side2.sideLength;
            }

            public static bool operator >(Side side1, Side side2)
            {
                return side1.sideLength > side2.sideLength;
            }
		}

		private Side _minSide;

		private Side _maxSide;

		public Vector3[] verticies = new Vector3[3];

        private Side[] _sides = new Side[3];

        public Triangle(Vector3 a, Vector3 b, Vector3 c)
        {
			verticies = new Vector3[3]{a, b, c};

			_sides[0] = new Side(a,b);
			_sides[1] = new Side(b,c);
			_sides[2] = new Side(c,a);

			_minSide = FindMinSide(_sides);
			_maxSide = FindMaxSide(_sides);
        }

        /// <summary>
        /// Ties keep the earlier side because the comparison is strict; for an equilateral triangle
        /// both FindMinSide and FindMaxSide return the side from a to b.
        /// </summary>
        private Side FindMinSide(params Side[] sides)
        {
            Side minSide = sides[0];
            foreach (Side side in sides)
            {
                if (side < minSide)
                    minSide = side;
            }

            return minSide;
        }

        private Side FindMaxSide(params Side[] sides)
        {
            Side maxSide = sides[0];
            foreach (Side side in sides)
            {
                if (side > maxSide)
                    maxSide = side;
            }

            return maxSide;
        }

        public Side MinSide
        {
            get { return _minSide; }
        }

        public Side MaxSide
        {
            get { return _maxSide; }
        }

    }

    /// <summary>
    /// Placing footpassanger and car spawn points.
    /// </summary>
    private void PlaceFootPassangerAndCarSpawnPoints()
    {
        //get all the vertices of all the sideWalks and generate triangle data
        _sidewalksMesh = _sideWalks.GetComponent<MeshFilter>().sharedMesh;
        // Same triangle build as for the road mesh, taken from the sidewalk object.
        _sidewalksMeshTriangles = new Triangle[_sidewalksMesh.triangles.Length / 3];

        for (int i = 0; i < _sidewalksMesh.triangles.Length / 3; i++)
        {
            _sidewalksMeshTriangles[i] = new Triangle(
                _sideWalks.transform.TransformVector(_sidewalksMesh.vertices[_sidewalksMesh.triangles[i * 3]]) + _sideWalks.transform.position,
                _sideWalks.transform.TransformVector(_sidewalksMesh.vertices[_sidewalksMesh.triangles[(i * 3) + 1]]) + _sideWalks.transform.position,
                _sideWalks.transform.TransformVector(_sidewalksMesh.vertices[_sidewalksMesh.triangles[(i * 3) + 2]]) + _sideWalks.transform.position
                );
        }

        _carSpawnPlacesList = new List<GameObject>();
        _footpassangersSpawnPointsList = new List<GameObject>();

        // A longest side over 14 and under 23 gives a pedestrian point at its midpoint, and over
        // 23 a car spawn place; exactly 23, or 14 and below, gives nothing. The ray starts 1000
        // above the midpoint and stops 0.01 short of it. Any collider above the spot on any layer
        // blocks placement, while a surface at the midpoint's height is not reached.
        foreach (Triangle triangle in _sidewalksMeshTriangles)
        {
            // Цикл обходит все вершины треугольников на сайдуоках, смотрит размеры и спавнит в определенных точках или спавн-место пешеходов или спавн-место машинок.
            if (triangle.MaxSide.sideLength > 14 && triangle.MaxSide.sideLength < 23)
            {
                // Если не попали на коллайдер, то спавним.
                if (!Physics.Raycast(triangle.MaxSide.firstPoint + ((triangle.MaxSide.secondPoint - triangle.MaxSide.firstPoint) * 0.5f) + 1000f * Vector3.up, Vector3.down, 999.99f))
                {
                    GameObject newFootpassangerSpawnPlace = Instantiate(
                        _footpassangerSpawnPlacePrefab,
                        triangle.MaxSide.firstPoint + (triangle.MaxSide.secondPoint - triangle.MaxSide.firstPoint) * 0.5f + 0.5f * Vector3.up * _footpassangerSpawnPlacePrefab.transform.lossyScale.x, Quaternion.identity
                        );
                    newFootpassangerSpawnPlace.transform.SetParent(_footpassangerSpawnPointsContainer.transform);
                    newFootpassangerSpawnPlace.name = string.Format("footpassangerSpawnPoint{0}", newFootpassangerSpawnPlace.transform.localPosition);
                    _footpassangersSpawnPointsList.Add(newFootpassangerSpawnPlace);
                }
            }
            if (triangle.MaxSide.sideLength > 23)
            {
                // То же самое.
                if (!Physics.Raycast(triangle.MaxSide.firstPoint + ((triangle.MaxSide.secondPoint - triangle.MaxSide.firstPoint) * 0.5f) + 1000f * Vector3.up, Vector3.down, 999.99f))
                {
                    GameObject newCarSpawnPlace = Instantiate(_carSpawnPlacePrefab,
                             triangle.MaxSide.firstPoint + (triangle.MaxSide.secondPoint - triangle.MaxSide.firstPoint) * 0.5f + 0.5f * Vector3.up * _footpassangerSpawnPlacePrefab.transform.lossyScale.y, Quaternion.identity);
                    newCarSpawnPlace.transform.SetParent(_carPlacesContainer.transform);
                    newCarSpawnPlace.name = string.Format("carSpawnPoint{0}", newCarSpawnPlace.transform.localPosition);
                    _carSpawnPlacesList.Add(newCarSpawnPlace);
                }
            }
        }

        // Деактивация фулспавнпоинтов, чтобы в радиус оверлапспхер не попало нужное из спавнпоинтов.
        SetActiveGameObjects(_footpassangersSpawnPointsList, false);
        // Нужная функция для уменьшения количества определенных префабов (в данном случае нужно для спавнпоинтов).
        _carSpawnPlacesList = ReduceSpawnPoinCount(_carSpawnPlacesList, _carPlacesReductionScale);
        // Car places lose their colliders right after thinning, so the pedestrian overlap spheres
        // below cannot find and destroy them.
        RemoveColliders(_carSpawnPlacesList);

        // По аналогии с фулспавнпоинтами.
        SetActiveGameObjects(_footpassangersSpawnPointsList, true);
        _footpassangersSpawnPointsList = ReduceSpawnPoinCount(_footpassangersSpawnPointsList, _footpassangerSpawnPointsReductionScale);
        RemoveColliders(_footpassangersSpawnPointsList);
    }

    /// <summary>
    /// Greedy thinning in list order: each surviving point destroys every other layer-16 object
    /// within reduceRadius, and destroyed points read as null when reached. With radius 20 and
    /// points at 0, 15 and 30 along a line, 15 is destroyed while 0 and 30 are kept. Any layer-16
    /// object in range is removed, which is why the other kind is deactivated or stripped of its
    /// collider first.
    /// </summary>
    private List<GameObject> ReduceSpawnPoinCount(List<GameObject> initialSpawnPointList, float reduceRadius)
    {
        List<GameObject> reducedSpawnPointList = new List<GameObject>();

        for (int i = 0; i < initialSpawnPointList.Count; i++)
        {
            if (initialSpawnPointList[i] != null)
            {
                Collider[] nearbyColliders = Physics.OverlapSphere(initialSpawnPointList[i].transform.position, reduceRadius, 1 << 16);
                foreach (var collider in nearbyColliders)
                {
                    if (!collider.Equals(initialSpawnPointList[i].GetComponent<Collider>()))
                        DestroyImmediate(collider.gameObject);
                }
                reducedSpawnPointList.Add(initialSpawnPointList[i]);
            }
        }

        return reducedSpawnPointList;
    }

    /// <summary>
    /// Destroys whatever the three lists still reference; the lists themselves keep their now-null
    /// entries.
    /// </summary>
    [ContextMenu("ClearWaypoints")]
    private void ClearWaypoints()
    {
        foreach (GameObject waypoint in _waypointList)
        {
            if (waypoint != null)
                DestroyImmediate(waypoint);
        }

        foreach (GameObject carSpawn in _carSpawnPlacesList)
        {
            if (carSpawn != null)
                DestroyImmediate(carSpawn);
        }

        foreach (GameObject footpassangerspawn in _footpassangersSpawnPointsList)
        {
            if (footpassangerspawn != null)
                DestroyImmediate(footpassangerspawn);
        }
    }
}
