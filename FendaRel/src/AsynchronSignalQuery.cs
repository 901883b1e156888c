/*
 * Replays a signal list to find which toggle signals are active at a given time. Both methods walk
 * the list in its given order without sorting it and consider only toggle signals at or before
 * toTime. A value of 1 pushes the signal to the front, a value of 0 removes it, and other values
 * are ignored. IDs with no registered description are logged and skipped. The front of the result
 * is the latest activation that is still active; one method returns descriptions, the other
 * returns the signal instances.
 */
using System;
using System.Collections.Generic;

namespace FendaRel
{
    using System;
	using System.Collections.Generic;

    public sealed class AsynchronSignalQuery
    {
        public static LinkedList<AsynchronSignalDescription> GetActiveToggleSignalDescriptions(List<AsynchronSignal> signals, TimeSpan toTime)
        {
            LinkedList<AsynchronSignalDescription> sigDescriptions = new LinkedList<AsynchronSignalDescription>();
            int sigValue;
            AsynchronSignalDescription description;
            AsynchronSignalController descriptionProvider = AsynchronSignalController.GetInstance();


            foreach (AsynchronSignal signal in signals)
            {
                description = descriptionProvider.GetAsynchronSignalDescription(signal.DescriptionID);

                if (description == null)
                {
                    Logger.GetInstance().LogMessage("Could not find asynchron Signal with ID: " + signal.DescriptionID);
                    continue;
                }

                // Example: toggle A at 1 s with value 1, B at 2 s with value 1, and A at 3 s with
                // value 0. With toTime 2 s the result is B then A; with toTime 3 s it is only B.
                if ((signal.TimeOfOccurence.CompareTo(toTime) < 0 || signal.TimeOfOccurence.CompareTo(toTime) == 0) && description.IsToggleSignal)
                {
                    sigValue = signal.Value;
                    // Remove takes out only the first equal description, so a description
                    // activated twice needs two 0 values to disappear.
                    if (sigValue == 1)
                        sigDescriptions.AddFirst(description);
                    else if (sigValue == 0)
                        sigDescriptions.Remove(description);
                }
            }

            return sigDescriptions;
        }

        public static LinkedList<AsynchronSignal> GetActiveToggleSignals(List<AsynchronSignal> signals, TimeSpan toTime)
        {
            LinkedList<AsynchronSignal> sigs = new LinkedList<AsynchronSignal>();
            int sigValue;
            AsynchronSignalDescription description;
            AsynchronSignalController descriptionProvider = AsynchronSignalController.GetInstance();

            foreach (AsynchronSignal signal in signals)
            {
                description = descriptionProvider.GetAsynchronSignalDescription(signal.DescriptionID);

                if (description == null)
                {
                    Logger.GetInstance().LogMessage("Could not find asynchron Signal with ID: " + signal.DescriptionID);
                    continue;
                }

                if ((signal.TimeOfOccurence.CompareTo(toTime) < 0 || signal.TimeOfOccurence.CompareTo(toTime) == 0) && description.IsToggleSignal)
                {
                    sigValue = signal.Value;
                    if (sigValue == 1)
                        sigs.AddFirst(signal);
                    else if (sigValue == 0)
                    {
                        // Scans from the front and removes only the first signal with the same
                        // description ID, which is that signal's most recent activation.
                        LinkedListNode<AsynchronSignal> sigsFirst = sigs.First;

                        if (sigsFirst != null)
                        {
                            do
                            {
                                AsynchronSignal testSignal = sigsFirst.Value;
                                if (testSignal.DescriptionID == signal.DescriptionID)
                                {
                                    sigs.Remove(sigsFirst);
                                    break;
                                }
                                sigsFirst = sigsFirst.Next;
                            } while (sigsFirst != null);
                        }
                    }
                }
            }
            return sigs;
        }
    }
}
