/*
 * Interface whose implementers expose a parameterless Update method.
 */
using UnityEngine;
public interface IDataUpdater
{
    void Update();


}
