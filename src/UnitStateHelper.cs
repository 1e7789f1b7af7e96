/*
 * Tracks timed repair and upgrade jobs for the user's vehicles and crews and reports their
 * progress through the public callbacks. setup loads the pending items from the garage database
 * once and starts a coroutine. Every 0.05 seconds that coroutine raises a time-update callback for
 * each unfinished item and a finished callback for each expired one, then drops finished items
 * from its lists. reset stops the coroutine, clears the lists and runs setup again. The
 * forceUpdate methods re-read the database instead of the lists and write expired items back
 * through updateRowValue.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UnitStateHelper : MonoBehaviour
{
    /// <summary>
    /// Callbacks receive the unit Id; the TimeSpan variants also receive the remaining time, which
    /// is always positive.
    /// </summary>
    public Action<int, TimeSpan> onVehicleRecoverTimeUpdate;
    public Action<int> onVehicleRecoverFinished;

    public Action<int, TimeSpan> onVehicleUpgradeTimeUpdate;
    public Action<int> onVehicleUpgradeFinished;

    public Action<int, TimeSpan> onCrewUpgradeTimeUpdate;
    public Action<int> onCrewUpgradeFinished;

    /// <summary>
    /// Filled by init and pruned by the coroutine; the forceUpdate methods do not touch these
    /// lists.
    /// </summary>
    List<Vehicle> m_damagedVehicles = new List<Vehicle>();
    List<Vehicle> m_inUpgradeVehicles = new List<Vehicle>();
    List<Crew> m_inUpgradeCrews = new List<Crew>();

    IEnumerator m_coroutine;

    /// <summary>
    /// Guards setup so that a second call neither starts another coroutine nor adds the same units
    /// to the lists again.
    /// </summary>
    private bool m_isSetuped = false;

    public bool isHaveDamagedVehicle()
    {
        if (m_damagedVehicles != null && m_damagedVehicles.Count > 0)
            return true;
        return false;
    }

    /// <summary>
    /// Appends to the lists without clearing them, so reset clears them before calling setup, which
    /// in turn calls this method.
    /// </summary>
    public void init()
    {
        var vehicles = DBProvider.instance<I_GarageDBProvider>().getUserVehicles();
        var crews = DBProvider.instance<I_GarageDBProvider>().getOpenCrewsForUser();

        foreach (var vehicle in vehicles)
        {
            if (vehicle.IsBroken == 1)
                m_damagedVehicles.Add(vehicle);
        }

        foreach (var vehicle in vehicles)
        {
            if (vehicle.UpgradeFinishTime != 0)
                m_inUpgradeVehicles.Add(vehicle);
        }

        foreach (var crew in crews)
        {
            if (crew.UpgradeFinishTime != 0)
                m_inUpgradeCrews.Add(crew);
        }
    }

    public void setup()
    {
        if (m_isSetuped)
            return;

        init();

        m_coroutine = updateUnitState();
        StartCoroutine(m_coroutine);

        m_isSetuped = true;
    }

    /// <summary>
    /// Order matters: the flag is cleared first, otherwise the closing setup call would return
    /// early without reloading anything.
    /// </summary>
    public void reset()
    {
        m_isSetuped = false;

        StopCoroutine(m_coroutine);

        m_inUpgradeCrews.Clear();
        m_inUpgradeVehicles.Clear();
        m_damagedVehicles.Clear();

        setup();
    }

    /// <summary>
    /// Works from a fresh database read, so it also catches vehicles that are not in the tracked
    /// list. Expired repairs are cleared only when GameSettings allows it; each is then saved and
    /// announced.
    /// </summary>
    public void forceUpdateVehicleDamagedState()
    {
        var vehicles = DBProvider.instance<I_GarageDBProvider>().getUserVehicles();
        List<Vehicle> damagedVehicles = new List<Vehicle>();

        foreach (var vehicle in vehicles)
        {
            if (vehicle.IsBroken == 1)
                damagedVehicles.Add(vehicle);
        }

        damagedVehicles.ForEach(obj =>
        {
            var milliseconds = obj.RecoverFinishTime;
            var timeNow = DateTime.Now;
            // The stored value is decoded as a DateTime binary; a finish time ten seconds ahead
            // yields a diff of +10 s, while one already passed yields a negative diff.
            var diff = DateTime.FromBinary(milliseconds).Subtract(timeNow);

            if (diff.TotalMilliseconds <= 0 && GameSettings.isMustUpdateUnitsRepaireState)
            {
                obj.IsBroken = 0;
                obj.RecoverFinishTime = 0;
                DBProvider.instance<I_DBProvider>().updateRowValue(obj);

                if (onVehicleRecoverFinished != null)
                    onVehicleRecoverFinished(obj.Id);
            }
        });
    }

    /// <summary>
    /// Same pattern as the repair check, but marks the vehicle upgraded and clears its finish time
    /// before saving.
    /// </summary>
    public void forceUpdateVehicleUpgradeState()
    {
        var vehicles = DBProvider.instance<I_GarageDBProvider>().getUserVehicles();
        List<Vehicle> inUpgradeVehicles = new List<Vehicle>();

        foreach (var vehicle in vehicles)
        {
            if (vehicle.UpgradeFinishTime != 0)
                inUpgradeVehicles.Add(vehicle);
        }

        inUpgradeVehicles.ForEach(obj =>
        {
            var milliseconds = obj.UpgradeFinishTime;
            var timeNow = DateTime.Now;
            var diff = DateTime.FromBinary(milliseconds).Subtract(timeNow);

            if (diff.TotalMilliseconds <= 0 && GameSettings.isMustUpdateUnitsUpgradeState)
            {
                obj.IsUpgraded = 1;
                obj.UpgradeFinishTime = 0;
                DBProvider.instance<I_DBProvider>().updateRowValue(obj);

                if (onVehicleUpgradeFinished != null)
                    onVehicleUpgradeFinished(obj.Id);
            }
        });
    }

    /// <summary>
    /// Crew counterpart of the vehicle upgrade check, gated by the same upgrade setting.
    /// </summary>
    public void forceUpdateCrewUpgradeState()
    {
        var crews = DBProvider.instance<I_GarageDBProvider>().getOpenCrewsForUser();
        List<Crew> inUpgradeCrews = new List<Crew>();
        foreach (var vehicle in crews)
        {
            if (vehicle.UpgradeFinishTime != 0)
                inUpgradeCrews.Add(vehicle);
        }
        inUpgradeCrews.ForEach(obj =>
        {
            var milliseconds = obj.UpgradeFinishTime;
            var timeNow = DateTime.Now;
            var diff = DateTime.FromBinary(milliseconds).Subtract(timeNow);
            if (diff.TotalMilliseconds <= 0 && GameSettings.isMustUpdateUnitsUpgradeState)
            {
                obj.IsUpgraded = 1;
                obj.UpgradeFinishTime = 0;
                DBProvider.instance<I_DBProvider>().updateRowValue(obj);

                if (onCrewUpgradeFinished != null)
                    onCrewUpgradeFinished(obj.Id);
            }
        });
    }

    IEnumerator updateUnitState()
    {
        while (true)
        {
            // At 0.05 s per tick, a running job is reported about twenty times a second.
            yield return new WaitForSeconds(0.05f);

            m_damagedVehicles.ForEach(obj =>
            {
                var milliseconds = obj.RecoverFinishTime;
                var timeNow = DateTime.Now;
                var finishTime = DateTime.FromBinary(milliseconds);
                var diff = finishTime.Subtract(timeNow);

                if (diff.TotalMilliseconds > 0)
                {
                    if (onVehicleRecoverTimeUpdate != null)
                        onVehicleRecoverTimeUpdate(obj.Id, diff);
                }
                else
                {
                    // With the setting off, an expired vehicle stays broken, so it remains in the
                    // list and is checked again on the next tick without any callback.
                    if (GameSettings.isMustUpdateUnitsRepaireState)
                    {
                        // Only the in-memory object changes here; unlike the forceUpdate methods,
                        // no updateRowValue call is made.
                        obj.IsBroken = 0;
                        if (onVehicleRecoverFinished != null)
                            onVehicleRecoverFinished(obj.Id);
                    }
                }
            });

            // Removal happens after the pass, so the list is not modified while ForEach walks it.
            m_damagedVehicles.RemoveAll(x => x.IsBroken == 0);

            // A copy is walked: a finished-upgrade listener (the info popup) may reset the helper,
            // which refills the list.
            new List<Vehicle>(m_inUpgradeVehicles).ForEach(obj =>
            {
                var milliseconds = obj.UpgradeFinishTime;
                var timeNow = DateTime.Now;
                var finishTime = DateTime.FromBinary(milliseconds);
                var diff = finishTime.Subtract(timeNow);

                if (diff.TotalMilliseconds > 0)
                {
                    if (onVehicleUpgradeTimeUpdate != null)
                        onVehicleUpgradeTimeUpdate(obj.Id, diff);
                }
                else
                {
                    if (GameSettings.isMustUpdateUnitsUpgradeState)
                    {
                        obj.UpgradeFinishTime = 0;
                        obj.IsUpgraded = 1;

                        if (onVehicleUpgradeFinished != null)
                            onVehicleUpgradeFinished(obj.Id);
                    }
                }
            });

            // Units flagged upgraded, such as those just finished above, leave the list;
            // unfinished ones stay for the next tick.
            m_inUpgradeVehicles.RemoveAll(x => x.IsUpgraded == 1);

            // A copy is walked here too: the crew info popup may reset the helper.
            new List<Crew>(m_inUpgradeCrews).ForEach(obj =>
            {
                var milliseconds = obj.UpgradeFinishTime;
                var timeNow = DateTime.Now;
                var finishTime = DateTime.FromBinary(milliseconds);
                var diff = finishTime.Subtract(timeNow);

                if (diff.TotalMilliseconds > 0)
                {
                    if (onCrewUpgradeTimeUpdate != null)
                        onCrewUpgradeTimeUpdate(obj.Id, diff);
                }
                else
                {
                    if (GameSettings.isMustUpdateUnitsUpgradeState)
                    {
                        obj.UpgradeFinishTime = 0;
                        obj.IsUpgraded = 1;

                        if (onCrewUpgradeFinished != null)
                            onCrewUpgradeFinished(obj.Id);
                    }
                }
            });

            // Crews are pruned the same way as vehicles. The loop never ends, so it runs until
            // StopCoroutine in reset or until the object is deactivated or destroyed.
            m_inUpgradeCrews.RemoveAll(x => x.IsUpgraded == 1);
        }
    }
}
