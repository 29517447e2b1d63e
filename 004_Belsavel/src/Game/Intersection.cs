/*
 * Tracks which vehicles occupy each grid-point intersection and grants right of way in arrival
 * order. Each Intersection pairs a set for membership with a queue for order. IntersectionManager
 * maps every vehicle to the intersection at its current GridPoint, creating intersections on
 * demand. IntersectionManagerFactory hands out one shared manager, built lazily unless SetManager
 * replaced it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Belsavel.Core;

namespace Belsavel.Game
{
public class Intersection
{
  private HashSet<IVehicle> _vehicles;
  /// <summary>
  /// May still hold vehicles that have left; the set above is what decides membership.
  /// </summary>
  private Queue<IVehicle> _queue;
  
  public Intersection()
  {
      _vehicles = new HashSet<IVehicle>();
      _queue = new Queue<IVehicle>();
  }
  
  public void Enter(IVehicle vehicle)
  {
      if(!_vehicles.Contains(vehicle))
      {
          _vehicles.Add(vehicle);
          _queue.Enqueue(vehicle);
      }
  }
  
  public void Exit(IVehicle vehicle)
  {
      _vehicles.Remove(vehicle);
      // A vehicle leaving from the middle stays queued; stale entries are dropped only once they
      // reach the head, so afterwards the head is a current occupant or the queue is empty.
      while(_queue.Count > 0 && !_vehicles.Contains(_queue.Peek()))
      {
          _queue.Dequeue();
      }
  }
  
  public bool HasRightOfWay(IVehicle vehicle)
  {
      // Every vehicle in the set was enqueued on entry and only non-members are dequeued, so Peek
      // runs only on a non-empty queue.
      return _vehicles.Count == 0 || _queue.Peek() == vehicle;
  }
}

public class IntersectionManager
{
  private Dictionary<IVehicle, Intersection> _vehicles;
  private Dictionary<IntVector2, Intersection> _intersections;
  
  public IntersectionManager()
  {
    _vehicles = new Dictionary<IVehicle, Intersection>();
    _intersections = new Dictionary<IntVector2, Intersection>();
  }
  
  public void Reset()
  {
    _vehicles.Clear();
    _intersections.Clear();
  }
  
  public void EnterIntersection(IVehicle vehicle)
  {
      Intersection intersection = GetIntersection(vehicle);
      // A vehicle moving to another grid point leaves its old intersection first; re-entering the
      // same one is absorbed by Enter's membership check.
      if(_vehicles.ContainsKey(vehicle))
      {
          Intersection old = _vehicles[vehicle];
          if(intersection != old)
          {
              old.Exit(vehicle);
          }
      }

      _vehicles[vehicle] = intersection;
      intersection.Enter(vehicle);
  }
  
  public void ExitIntersection(IVehicle vehicle)
  {
      if(_vehicles.ContainsKey(vehicle))
      {
          _vehicles[vehicle].Exit(vehicle);
          _vehicles.Remove(vehicle);
      }
  }
  
  public bool HasRightOfWay(IVehicle vehicle)
  {
      // A vehicle registered with no intersection always has right of way.
      return !_vehicles.ContainsKey(vehicle) || _vehicles[vehicle].HasRightOfWay(vehicle);
  }
  
  public Intersection GetIntersection(IVehicle vehicle)
  {
      IntVector2 key = vehicle.GridPoint;
      if(!_intersections.ContainsKey(key))
      {
          _intersections[key] = new Intersection();
      }
      
      return _intersections[key];
  }
}

public class IntersectionManagerFactory
{
  private static IntersectionManager _manager;
  public static IntersectionManager Instance
  {
    get
    {
      if(_manager == null)
      {
        _manager = new IntersectionManager();
      }
      
      return _manager;
    }
  }
  
  public static void SetManager(IntersectionManager manager)
  {
    _manager = manager;
  }
}
}
