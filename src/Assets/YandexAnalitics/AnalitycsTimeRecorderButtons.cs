/*
 * Starts the timer when StartTimerButton is clicked and reports it when EndTimerButton is clicked;
 * both buttons must be assigned before Start.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.YandexAnalitics
{
    class AnalitycsTimeRecorderButtons : AnalitycsTimeRecorderBase
    {
        public Button StartTimerButton;
        public Button EndTimerButton;

        public override void SetupEvents()
        {
            StartTimerButton.onClick.AddListener(StartRecordingTime);
            EndTimerButton.onClick.AddListener(EndRecordingTime);
        }
    }
}
