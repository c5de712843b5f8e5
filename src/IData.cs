/*
 * Path-keyed storage for reading, saving and deleting values of type T. ReadData also takes an
 * optional T argument.
 */
using UnityEngine;

public interface IData {
    T ReadData<T> (string path, T t = default);
    void SaveData<T> (string path, T t);
    void DeleteData (string path);
}
