/*
 * Drives the car the character sits in along road paths, writing steering, gas and brake to its
 * GTAVehicleAdapter on every physics step. When the vehicle changes its data is re-cached. With no
 * path a new one is built toward a random target, waypoints count as reached within 4 units, and
 * once the path runs out the car is held still until another is built. Every 0.5 s a fan of
 * forward rays looks for obstacles, and the result shapes gas, brake and steering.
 */
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;

namespace CharacterAIBehaviour.OnFixedUpdate
{
    /// <summary>
    /// behaviour for Driving By Roads.
    /// </summary>
    public class DrivingByRoadsAIBehaviour : AIBehaviour
    {

        private Transform _carTransform;
        private Rigidbody _carRigidbody;
        private GTAVehicleAdapter _vehicle;
        private Transform _currentWayPoint;
        /// <summary>
        /// Waypoints of the current path; currentPathProgress indexes it, and -1 means no path is
        /// being followed.
        /// </summary>
        private Vector3[] currentPath = new Vector3[0];
        private int currentPathProgress = -1;
        /// <summary>
        /// Forward offset of the driver seat, used to start the obstacle rays level with the seat.
        /// </summary>
        private float _driverSitPlaceOffsetByZ;
        private const float _obstacleDetectInterval = 0.5f;
        private float _nextDetectOstacleTime;
        /// <summary>
        /// Last obstacle scan result: NegativeInfinity when clear, PositiveInfinity for a body with
        /// a Rigidbody, otherwise a value from -1 to 1.
        /// </summary>
        private float _ostacleDetected = float.NegativeInfinity;

        public DrivingByRoadsAIBehaviour(AICharacter character)
            : base(character)
        {
        }

        /// <summary>
        /// Update action triggered on fixed update.
        /// </summary>
        public override void OnFixedUpdate()
        {

           // Nothing is driven until the character is seated in a vehicle.
           if (_characterController.SitInCarController == null) 
                return;
            if (_characterController.SitInCarController.Vehicle == null)
                return;
            // Caches are refreshed only when the vehicle changes, so the GetComponent calls do not
            // run every step.
            if (_characterController.SitInCarController.Vehicle != _vehicle)
            {
                _vehicle = _characterController.SitInCarController.Vehicle;
                _carTransform = _vehicle.transform;
                _carRigidbody = _vehicle.GetComponent<Rigidbody>();
                _currentWayPoint = null;
                // Needs the seated car to expose a DriverSeatPlace, which CarSeatsSystem always
                // creates at Start.
                _driverSitPlaceOffsetByZ = _characterController.SitInCarController.CurrentCar.DriverSeatPlace.localPosition.z;
            }
            // A path is built toward a random target ahead, and rebuilt backward if it ends within
            // 30 units of the car.
            if (currentPathProgress < 0)
            {
                // иначе определяем путь...
                StaticDrivingByRoadsPathBuilder.CalculatePathByRoads(_carTransform, StaticDrivingByRoadsPathBuilder.GetRandomTargetPosition(_carTransform.position, _carTransform.forward), out currentPath);
                // Only a non-empty path gets a last-point check.
                if (currentPath.Length > 0)
                   if (Vector3.Distance(currentPath[currentPath.Length - 1], _carTransform.position) < 30.0f)
                       StaticDrivingByRoadsPathBuilder.CalculatePathByRoads(_carTransform, StaticDrivingByRoadsPathBuilder.GetRandomTargetPosition(_carTransform.position, -_carTransform.forward), out currentPath);
                // An empty path leaves progress at -1, so this step holds the car still and the
                // next step tries again.
                if (currentPath.Length>0) 
                    currentPathProgress = 0;
            }
            // Waypoints within 4 units count as reached; passing the last one returns to -1 so a
            // new path is built next step.
            if (currentPathProgress >= 0 && Vector3.Distance(_carTransform.position, currentPath[currentPathProgress]) < 4.0f)
            {
                currentPathProgress++;
                if (currentPathProgress >= currentPath.Length)
                    currentPathProgress = -1;
            }
            // Velocity in the car's own frame; z is forward speed and is negative when rolling
            // backward.
            Vector3 localVelocity = _carTransform.InverseTransformVector(_carRigidbody.velocity);
            Vector3 worldTarget;
            if (currentPathProgress < 0)
            {
                // With no path the car is held still: gas against backward rolling faster than 0.5
                // and brake against forward motion faster than 0.5, with the wheels straight.
                worldTarget = _carTransform.position;
                _vehicle.HorizontalAxis = 0;
                if (localVelocity.z < -0.5f)
                    _vehicle.VerticalAxis = 1;
                else
                    _vehicle.VerticalAxis = 0;
                if (localVelocity.z > 0.5f)
                    _vehicle.BrakeAxis = 1;
                else
                    _vehicle.BrakeAxis = 0;
                              
                return;
            }
            // Steers toward the current waypoint expressed in car-local space.
            worldTarget = currentPath[currentPathProgress];
            Vector3 vectorToTarget = _carTransform.InverseTransformPoint(worldTarget);
            // Steering is the sideways share of the normalized direction, e.g. a target at local
            // (3, 0, 4) gives 0.6 to the right.
            float horizontalAxis = vectorToTarget.normalized.x;
            float verticalAxis = 0;
            float brakeAxis = 0;
            // A waypoint ahead gets gas or brake from the time to reach it; one behind gets the
            // stop branch.
            if (vectorToTarget.z > 0) // если точка спереди
            {
                // расчет времени до цели
                float t = 100;
                // The time to reach the waypoint stays 100 when not moving forward; 20 units at 5
                // per second gives 4, which is between 1 and 5, so the car coasts with neither gas
                // nor brake.
                if (localVelocity.z > 0)
                    t = vectorToTarget.z / localVelocity.z;
                // просто газ, когда до цели 5 и более секунд...
                if (t > 5)
                    verticalAxis = 1;
                // стоп, когда осталась 1 секунда закрытия дистанции до цели...
                if (t < 1)
                    brakeAxis = 1;
                // корректируем скорость на порог детектирования препятствий(от 2.5м)... 
                // смотрим перед собой в пределах порога и в зависимости от положения препятствия
                // уходим от него проскочив под, обьехав справа или слева...
                DynamicDetectObstacle(localVelocity.z*2);
                // The scan runs with a lookahead of twice the forward speed and its result is read
                // from the field, which holds the cached value between scans.
                if (_ostacleDetected > float.NegativeInfinity)
                    if (_ostacleDetected >= -1 && _ostacleDetected <= 1)
                    {
                        // если скорость высокая, то тормозим...
                        if (localVelocity.z > 2.0f)
                        {
                                // A static obstacle at more than 2 forward speed means brake with
                                // no gas.
                                brakeAxis = 1;
                                verticalAxis = 0;
                        }
                        else
                        {
                            // At low speed it keeps gas on to creep around the obstacle.
                            verticalAxis = 1;
                            brakeAxis = 0;
                        }
                        //задаем объезд... слева-ближе к правой, или наоборот...
                        if (localVelocity.z < 4.0f)
                        {
                            // Below speed 4 it steers away, left for a positive result and right
                            // otherwise; at higher speed the wheels are straightened.
                            if (_ostacleDetected > 0)
                                horizontalAxis = -1;
                            else
                                horizontalAxis = 1;
                        }
                        else horizontalAxis = 0;
                    }
                    else
                    {
                        // полный стоп...
                        verticalAxis = 0;
                        // A body with a Rigidbody ahead means no gas, braking until forward speed
                        // is 0.5 or less.
                        if (localVelocity.z > 0.5f) 
                            brakeAxis = 1;
                        else
                            brakeAxis = 0;                    
                    }
                                        
            }
            else // если цель сзади, стоп и разврот в сторону цели...
            {
                // A waypoint behind means brake with no gas; steering still points toward it.
                verticalAxis = 0;
                brakeAxis = 1;
            }
            // Rolling backward flips steering, so reversing still turns toward the target.
            if (localVelocity.z < 0)
                horizontalAxis *= -1;
            _vehicle.HorizontalAxis = horizontalAxis;
            _vehicle.VerticalAxis = verticalAxis;
            _vehicle.BrakeAxis = brakeAxis;
        }

        //детектирование препятсвий... 
        /// <summary>
        /// DynamicDetectObstacle.
        /// </summary>
        /// <returns>If a static obstacle is detected returns a value in range [-1; 1], if a body with rigidbody is detected returns float.PositiveInfinity, if nothing is detected returns float.NegativeInfinity.</returns>
        private float DynamicDetectObstacle(float distanse)
        {
            // Scans at most every 0.5 s; in between the last result is returned.
            if (Time.time < _nextDetectOstacleTime)
                return _ostacleDetected;
            // Lookahead is clamped to 2.5–100 units, so a stopped car still looks 2.5 ahead.
            distanse = Mathf.Clamp(distanse, 2.5f, 100);
             // Starts at 1 so that a hit on the first ray reports 1.
             _ostacleDetected = 1;
             // Schedules the next scan before casting, so an early return still respects the
             // interval.
             _nextDetectOstacleTime = Time.time + _obstacleDetectInterval;
             // проецируем лучи с разных точек машины по ходу ее следования (1.25; 0.75; 0.25; -0.25; -0.75; -1.25);
            //для подруливания...
            for (float x = 1.25f; x >= -1.25f; x-= 0.5f)
            {
                // Six rays from x = 1.25 to -1.25 in steps of 0.5, from right to left, each
                // starting one unit up and level with the driver seat.
                Vector3 p = _carTransform.position+_carTransform.up+_carTransform.forward * _driverSitPlaceOffsetByZ + _carTransform.right*x;
                Debug.DrawLine(p, p + _carTransform.forward * distanse, Color.white, _obstacleDetectInterval);
                // RaycastAll returns hits in no set order, so any hit not belonging to the car
                // counts.
                RaycastHit[] hits = Physics.RaycastAll(p, _carTransform.forward, distanse);
                foreach (var h in hits)
                    if (h.transform.root != _carTransform){
                        if (h.transform.root.GetComponent<Rigidbody>())
                            _ostacleDetected = float.PositiveInfinity;
                        return _ostacleDetected;
                    }
                // A clear ray records its offset divided by 1.25, so a first hit on ray 0.25
                // reports 0.6 and one on ray -1.25 reports -0.6.
                _ostacleDetected = x/1.25f;
            }
            // All six rays clear means no obstacle.
            _ostacleDetected = float.NegativeInfinity;
            return _ostacleDetected;
        }
    }
}
