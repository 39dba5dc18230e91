using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The root of the cars of the world: the player's car and the enemies.
/// </summary>
public class GameWorldMap : MonoBehaviour
{
    public CarHost mHost;
    private List<Car> mCars = new List<Car>();

    public void AddCar(Car car)
    {
        car.mGameWorldMap = this;
        mCars.Add(car);
        if (car.IsHost)
        {
            mHost = (CarHost)car;
        }
    }

    public void RemoveCar(Car car)
    {
        mCars.Remove(car);
        if (mHost == car)
        {
            mHost = null;
        }
    }

    /// <summary>
    /// The nearest living car within radius of position that is not the player's, or null.
    /// </summary>
    public Car GetHostTarget(Vector3 position, float radius)
    {
        Car target = null;
        float nearest = radius;
        foreach (Car car in mCars)
        {
            if (!car || car.IsHost || car.die)
            {
                continue;
            }
            float distance = Vector3.Distance(position, car.transform.position);
            if (distance <= nearest)
            {
                nearest = distance;
                target = car;
            }
        }
        return target;
    }
}
