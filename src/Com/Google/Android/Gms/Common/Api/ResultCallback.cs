using UnityEngine;

namespace Com.Google.Android.Gms.Common.Api
{
		///Receives the result of a pending call
		public interface ResultCallback<R> where R:Result
		{
				/// <summary>
				/// R is restricted to Result, so every delivered value has getStatus.
				/// </summary>
				void onResult(R arg_Result_1);
		}
}
