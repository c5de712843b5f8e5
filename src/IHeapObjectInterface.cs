/*
 * Hooks that an object implements for its initialization and for being popped or pushed.
 */
using UnityEngine;

public interface IHeapObjectInterface
{
    void OnInit();

    void OnPop();

    void OnPush();
}
