/*
 * A scene singleton that counts distance moved. GoForward reports each step through ReportMove,
 * and every _rangeBetweenSwitch units the index advances through the path sequence list, wrapping
 * to 0. last exposes the configured level part, whose finish camera point and princess animator
 * GoForward uses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GameController : MonoBehaviour
{
    [SerializeField] private float _maxHeightDiff;
    [SerializeField] private float _maxWidthDiff;
    [SerializeField] private float _rangeBetweenSwitch;
    [SerializeField] private LevelPart _levelPart;
    [SerializeField] private int _parts;
    private float _moved;
    [SerializeField] private List<PathSequence> _pathSequences;
    private int _index;
    public bool IsPlay;

    [SerializeField] public static GameController instance { get; private set; }
    internal bool isPause;
    internal bool isPlay;

    public LevelPart last { get; private set; }

    [Serializable]
    private class PathSequence
    {
        public Vector3 state;
        public float time;
    }

    private void Awake()
    {
        instance = this;
        last = _levelPart;
    }

    /// <summary>
    /// With range 10 and steps of 3, the fourth report takes _moved to 12, resets it to 0 and
    /// advances _index; the distance past the threshold is dropped.
    /// </summary>
    internal void ReportMove(float magnitude)
    {
        _moved += magnitude;
        if (_moved > _rangeBetweenSwitch)
        {
            _moved = 0;
            _index++;
            // With an empty list, every advance wraps back to 0.
            if (_index >= _pathSequences.Count) _index = 0;
        }
    }
}
