/*
 * Times boost recovery while ParamsManager.NeedTimers is set, keeping one BoostRecoveryParams per
 * BoostData. Adding a boost marks it unavailable. Removing it, by a caller or by Update once the
 * time reaches the current rank's LifeTime, marks it available.
 */
using System.Collections.Generic;
using Core.Data;
using UnityEngine;
using UnityEngine.EventSystems;

public class BoostsRecoveryManager : MonoBehaviour {
	private Dictionary<BoostData, BoostRecoveryParams> _recoveryQueue = new Dictionary<BoostData, BoostRecoveryParams>();

	private void Start() {
		ObjectsManager.BoostsRecoveryManager = this;
		DontDestroyOnLoad(gameObject);
	}

	public void AddBoostToRecoveryQueue(BoostData boostData) {
		if (_recoveryQueue.ContainsKey(boostData))
			return;
		BoostRecoveryParams paramsOfRecovery = new BoostRecoveryParams
		{};
		_recoveryQueue.Add(boostData, paramsOfRecovery);
		boostData.Avaliable = false;
	}

	public BoostRecoveryParams GetRecoveryParamsForBoost(BoostData boostData) {
		if (!_recoveryQueue.ContainsKey(boostData))
			return null;

		return _recoveryQueue[boostData];
	}

	public void RemoveBoostFromRecoveryQueue(BoostData boostData) {
		if (!_recoveryQueue.ContainsKey(boostData))
			return;
		_recoveryQueue.Remove(boostData);
		boostData.Avaliable = true;
	}

	private void Update() {
		if (ParamsManager.NeedTimers) {
			foreach (KeyValuePair<BoostData, BoostRecoveryParams> pair in _recoveryQueue) {
				BoostData boostData = pair.Key;
				BoostRecoveryParams recoveryParams = pair.Value;

				// ActualRang is 1-based here. With 2.5 s elapsed of a 10 s LifeTime,
				// RecoveryPercent is 0.25.
				if (boostData.Rangs[boostData.ActualRang - 1].LifeTime - recoveryParams.RecoveryTime > 0) {
					recoveryParams.RecoveryTime += Time.deltaTime;
					recoveryParams.RecoveryPercent = recoveryParams.RecoveryTime / boostData.Rangs[boostData.ActualRang - 1].LifeTime;
				} else {
					RemoveBoostFromRecoveryQueue(boostData);
					// Returning is required because the removal changed the dictionary being
					// enumerated, so at most one boost finishes per frame.
					return;
				}
			}
		}
	}
}

public class BoostRecoveryParams {
	public float RecoveryTime;
	public float RecoveryPercent;
}
