/*
 * Disposable settings store contract exposing a Directory. It has synchronous methods addressed by
 * file name and asynchronous or observable methods addressed by key.
 */
using System;
using System.Collections.Generic;
using System.Reactive;
using System.Threading.Tasks;

namespace RallaRex.Interfaces
{
	public interface ISettingsService : IDisposable
	{
		string Directory { get; }

		T Get<T>(string fileName) where T : new();
		/// <summary>
		/// GetAll takes a search pattern rather than one file name, and its results must be
		/// reference types.
		/// </summary>
		IEnumerable<T> GetAll<T>(string searchPattern) where T : class;
		void Save(string fileName, object obj);
		void Delete(string fileName);

		/// <summary>
		/// DeleteAsync and SaveAsync yield Rx Unit, so awaiting them signals completion without
		/// returning any value.
		/// </summary>
		Task<Unit> DeleteAsync<T>(string key);
		Task<T> GetAsync<T>(string key) where T : new();
		Task<IEnumerable<T>> GetAllAsync<T>();
		Task<T> GetSecureAsync<T>(string key) where T : new();
		IObservable<T> GetObservable<T>(string key) where T : new();
		IObservable<IEnumerable<T>> GetAllObservable<T>();
		Task<Unit> SaveAsync<T>(string key, T obj);
	}
}
