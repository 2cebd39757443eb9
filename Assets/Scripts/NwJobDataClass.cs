/*
 * Parses job responses into plain objects. NwDataJobDetail reads one job and its avatars from a
 * nested job table. NwDataJobList reads an optional viewer, the equipped job and the full job
 * array.
 */
using UnityEngine;
using System.Collections;

public class NwDataJobDetail
{
    public NwSDataJobInfo job;
    public NwSDataAvatar[] avatars;

    public NwDataJobDetail(Hashtable data)
    {
        // The avatars list is read from inside the job table, not from data itself. A missing job
        // key passes null into NwSDataJobInfo and then throws on entry["avatars"].
        Hashtable entry = data["job"] as Hashtable;
        job = new NwSDataJobInfo(entry);

        ArrayList tmp = entry["avatars"] as ArrayList;
        // A missing avatars list gives null, and an empty one gives a zero-length array.
        if (tmp != null) {
            int num = tmp.Count;
            avatars = new NwSDataAvatar[num];
            for (int i = 0; i < num; i++) {
                avatars[i] = new NwSDataAvatar(tmp[i] as Hashtable);
            }
        }
        else {
            avatars = null;
        }
    }
}

public class NwDataJobList
{
    public NwSDataViewer viewer;
    public NwSDataJobInfo equipment_job;
    public NwSDataJobInfo[] jobs;

    public NwDataJobList(Hashtable result)
    {
        // viewer is optional and stays null when absent, while equipmentJob and jobs are read with
        // no key check.
        if (result.ContainsKey("viewer"))
        {
            viewer = new NwSDataViewer(result["viewer"] as Hashtable);
        }

        equipment_job = new NwSDataJobInfo(result["equipmentJob"] as Hashtable);

        ArrayList tmp = result["jobs"] as ArrayList;

        int jobNum = tmp.Count;
        // Unlike avatars, an empty jobs list gives null instead of an empty array.
        if (jobNum > 0)
        {
            jobs = new NwSDataJobInfo[jobNum];

            for (int i = 0; i < jobNum; i++)
            {
                jobs[i] = new NwSDataJobInfo(tmp[i] as Hashtable);
            }
        }
        else
        {
            jobs = null;
        }
    }
}
