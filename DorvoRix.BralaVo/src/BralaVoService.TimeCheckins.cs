using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Refit;
using DorvoRix.BralaVo.Contracts;
using System;
using System.Net.Http;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DorvoRix.BralaVo
{
    internal partial class BralaVoService : IOnlineBralaVoService, IBralaVoService
    {
        /// <summary>
        /// Per il post/creazione della relazione tag-item.
        /// Infatti nel body chiede il tagId e l'itemId.
        /// 200 per l’header sarà la risposta(qui la relazione creata restituita per comodità)
        /// 401 se non c’è il token di autenticazione,
        /// 503 se il gateway è disabilitato,
        /// 404 se il tag non esiste,
        /// 5xx o timeout se il server è down o qualsiasi altra eccezione.
        /// </summary>
        /// <param name="tagLinkRequest">Richiesta di TAG</param>
        public async Task<(BralaVoResponse, TagLinkResponse)> PostTagLink(TagLinkRequest tagLinkRequest)
        {
            // Every public method here follows one contract: it never lets an exception escape to
            // the caller. Success is signalled by BralaVoResponse(true) together with the payload.
            // On failure the payload slot is always null, so callers must check the status before
            // touching the second tuple item.
            try
            {
                var response =  await _bralaVo.PostTagLink(tagLinkRequest);

                return (new BralaVoResponse(true), response);
            }
            catch (ApiException ex)
            {
                // Refit raises ApiException for any non-success HTTP status, so the 401, 404, 400
                // and 503 cases listed above all arrive here rather than in the generic catch. The
                // status code and reason phrase are logged as two separate entries.
                _logger?.LogError(ex.StatusCode.ToString());
                _logger?.LogError(ex.ReasonPhrase);
                // BralaVoResponse built from the ApiException keeps the HTTP details for the
                // caller. The generic catch below only has a message string to pass on.
                return (new BralaVoResponse(ex), null);
            }
            catch (Exception ex)
            {
                // This catch covers timeouts, network failures and deserialization errors, which
                // have no HTTP status. The log prefix is the same literal text in every method of
                // this class, so it does not identify which call failed; the exception text must
                // be read to find that out.
                _logger?.LogError($"applicationVersions exception; {ex}");
                // The middle constructor argument is passed as null here. Only the exception
                // message is carried back, so the stack trace survives only in the log.
                return (new BralaVoResponse(false, null, ex.Message), null);
            }
        }

        /// <summary>
        /// Per il post/cancellazione della relazione tag-item
        /// Non ha un id della relazione ma ha un tagId.
        /// Risponde con 200, ma non ha un body/payload.
        /// Se non c’è il token di autenticazione risponde 401.
        /// Se non ha indicato la motivazione di scollegamento gli risponde 400.
        /// Se il tag non esiste allora risponderà con 404.
        /// Se la motivazione di scollegamento non esiste allora risponderà con 404.
        /// Se il gateway è disabilitato allora risponderà con 503.
        /// Se il server è down o qualsiasi altra eccezione risponderà con 5xx o timeout.
        /// </summary>
        /// <param name="tagUnlinkRequest">Richiesta di TAG</param>
        public async Task<BralaVoResponse> PostTagUnlink(TagUnlinkRequest tagUnlinkRequest)
        {
            try
            {
                // The endpoint returns no body, so only the completion of the awaited call is
                // used. Reaching the next line means the server answered with a success status.
                await _bralaVo.PostTagUnlink(tagUnlinkRequest);

                return new BralaVoResponse(true);
            }
            catch (ApiException ex)
            {
                _logger?.LogError(ex.StatusCode.ToString());
                _logger?.LogError(ex.ReasonPhrase);
                // A missing unlink reason (400) and an unknown tag or reason (404) both surface
                // here. Callers that need to tell them apart must read the status stored in the
                // response.
                return new BralaVoResponse(ex);
            }
            catch (Exception ex)
            {
                _logger?.LogError($"applicationVersions exception; {ex}");
                return new BralaVoResponse(false, null, ex.Message);
            }
        }

        /// <summary>
        /// Per il get della lista delle motivazioni di scollegamento .
        /// Risponde 200 con nel payload il mo (il primo sempre è null perchè non ha né id né name; chiede l’id e il name).
        /// Se non c’è il token di autenticazione risponde 401.
        /// Se il gateway è disabilitato allora risponderà con 503.
        /// Se il server è down o qualsiasi altra eccezione risponderà con 5xx o timeout.
        /// </summary>
        public async Task<(BralaVoResponse, List<UnlinkReasonMo>)> GetUnlinkReasons()
        {
            try
            {

                // According to the server behaviour described above, the first element may have a
                // null id and name. Consumers that bind this list should expect that entry rather
                // than assume every item is populated.
                var list = await _bralaVo.GetUnlinkReasons();
                return (new BralaVoResponse(true), list);
            }
            catch (ApiException ex)
            {
                _logger?.LogError(ex.StatusCode.ToString());
                _logger?.LogError(ex.ReasonPhrase);
                return (new BralaVoResponse(ex), null);
            }
            catch (Exception ex)
            {
                _logger?.LogError($"applicationVersions exception; {ex}");
                return (new BralaVoResponse(false, null, ex.Message), null);
            }
        }

        /// <summary>
        /// Per il get del dettaglio del checkin
        /// Risponde 200 con nel payload il mo (se l’id non esiste restituisce tutti i valori null).
        /// 401 se non c’è il token di autenticazione.
        /// 503 se il gateway è disabilitato.
        /// 5xx o timeout se il server è down o qualsiasi altra eccezione
        /// </summary>
        public async Task<(BralaVoResponse response, CheckinMo result)> GetTimeCheckinDetails(long checkinId)
        {
            try
            {
                // An unknown checkinId still yields success here with an object whose fields are
                // null, as described above. A true status therefore does not prove the check-in
                // exists.
                var checkinMo = await _bralaVo.GetTimeCheckinDetails(checkinId);
                return (new BralaVoResponse(true), checkinMo);
            }
            catch (ApiException ex)
            {
                _logger?.LogError(ex.StatusCode.ToString());
                _logger?.LogError(ex.ReasonPhrase);
                return (new BralaVoResponse(ex), null);
            }
            catch (Exception ex)
            {
                _logger?.LogError($"applicationVersions exception; {ex}");
                return (new BralaVoResponse(false, null, ex.Message), null);
            }
        }

        /// <summary>
        /// Per il get dello stato del checkin.
        /// Risponde 200 con nel payload il mo( se il person non esiste restituisce tutti i valori null).
        /// Se non c’è il token di autenticazione risponde 401.
        /// Se il gateway è disabilitato allora risponderà con 503.
        /// Se il server è down o qualsiasi altra eccezione risponderà con 5xx o timeout.
        /// </summary>
        public async Task<(BralaVoResponse response, TimeCheckinStateResponse checkinState)> GetTimeCheckinState(TimeCheckinStateRequest request)
        {
            try
            {
                // An unknown person does not produce an error either: the response comes back with
                // null values and a success status.
                var response = await _bralaVo.GetTimeCheckinState(request);
                return (new BralaVoResponse(true), response);
            }
            catch (ApiException ex)
            {
                _logger?.LogError(ex.StatusCode.ToString());
                _logger?.LogError(ex.ReasonPhrase);
                return (new BralaVoResponse(ex), null);
            }
            catch (Exception ex)
            {
                _logger?.LogError($"applicationVersions exception; {ex}");
                return (new BralaVoResponse(false, null, ex.Message), null);
            }
        }

        /// <summary>
        /// Per il get della lista dei checkin della giornata corrente(da 00:00 a 23:59 del giorno corente)
        /// Risponde 200 con nel payload il mo (se il personId non esiste questa è una lista vuota).
        /// 401 se non c’è il token di autenticazione.
        /// 503 se il gateway è disabilitato.
        /// 5xx o timeout se il server è down o qualsiasi altra eccezione.
        /// </summary>
        public async Task<(BralaVoResponse Model, List<CheckinMo> json)> GetTimeCheckinsToday(long personId)
        {
            try
            {
                // An unknown personId gives an empty list with a success status. On failure the
                // list is null, not empty, so null and empty carry different meanings for callers.
                var list = await _bralaVo.GetTimeCheckinsToday(personId);
                return (new BralaVoResponse(true), list);
            }
            catch (ApiException ex)
            {
                _logger?.LogError(ex.StatusCode.ToString());
                _logger?.LogError(ex.ReasonPhrase);
                return (new BralaVoResponse(ex), null);
            }
            catch (Exception ex)
            {
                _logger?.LogError($"applicationVersions exception; {ex}");
                return (new BralaVoResponse(false, null, ex.Message), null);
            }
        }

        /// <summary>
        /// Per il post/creazione del checkin per i timbri del person.
        /// Infatti nel body chiede il personId e la direzione (1 - in entrata, 2 - in uscita, 3 - ingresso ripetuto, 4 - uscita ripetuto).
        /// 200 per l’header sarà la risposta(qui ritorniamo la lista dei checkin della giornata corrente per comodità).
        /// Se non c’è il token di autenticazione risponde 401.
        /// Se il gateway è disabilitato allora risponderà con 503.
        /// Se il person non esiste allora risponderà con 404.
        /// Se il server è down o qualsiasi altra eccezione risponderà con 5xx o timeout
        /// </summary>
        public async Task<(BralaVoResponse, List<CheckinMo>)> PostTimeCheckinsPerson(TimeCheckinPersonRequest request)
        {
            try
            {
                // The direction values 1 to 4 described above are passed to the server unchecked.
                // The returned list is the current day's check-ins, not just the one created by
                // this call.
                var list = await _bralaVo.PostTimeCheckinsPerson(request);
                return (new BralaVoResponse(true), list);
            }
            catch (ApiException ex)
            {
                _logger?.LogError(ex.StatusCode.ToString());
                _logger?.LogError(ex.ReasonPhrase);
                return (new BralaVoResponse(ex), null);
            }
            catch (Exception ex)
            {
                _logger?.LogError($"applicationVersions exception; {ex}");
                return (new BralaVoResponse(false, null, ex.Message), null);
            }
        }

        /// <summary>
        /// Per il get della configurazione dei timbri.
        /// Risponde 200 con nel payload il mo.
        /// Se non c’è il token di autenticazione risponde 401.
        /// Se il gateway è disabilitato allora risponderà con 503.
        /// Se il server è down o qualsiasi altra eccezione risponderà con 5xx o timeout
        /// </summary>
        public async Task<(BralaVoResponse, TimeConfigMo)> GetTimeConfig()
        {
            try
            {
                var config = await _bralaVo.GetTimeConfig();
                return (new BralaVoResponse(true), config);
            }
            catch (ApiException ex)
            {
                _logger?.LogError(ex.StatusCode.ToString());
                _logger?.LogError(ex.ReasonPhrase);
                return (new BralaVoResponse(ex), null);
            }
            catch (Exception ex)
            {
                _logger?.LogError($"applicationVersions exception; {ex}");
                return (new BralaVoResponse(false, null, ex.Message), null);
            }
        }

        /// <summary>
        /// Per il post/creazione dell'identificazione dell'item con il person.
        /// Infatti nel body chiede personId, itemId, direction (1 in entrata, 2 in uscita), timestamp(facoltativo), longitude(facoltativo), latitude(facoltativo).
        /// 200 per l’header sarà la risposta(qui ritorniamo la lista dei checkin della giornata corrente per comodità)
        /// Se non c’è il token di autenticazione risponde 401.
        /// Se il gateway è disabilitato allora risponderà con 503.
        /// Se il person non esiste o l’item non esiste si risponde error code = bad request perchè è un oggetto mal formattato e lasciamo il messaggio della custom exception in mo per ritornarlo anche su mobile 
        /// Se non ha i dati richiesti gli risponde 400.
        /// Se il server è down o qualsiasi altra eccezione risponderà con 5xx o timeout
        /// </summary>
        public async Task<(BralaVoResponse, List<TimeIdentificationResponse>)> PostTimeIdentification(TimeIdentificationMo request)
        {
            try
            {
                // An unknown person or item comes back as 400 through the ApiException branch. Per
                // the summary, the server's message is kept in the payload so it can be shown on
                // mobile.
                var list = await _bralaVo.PostTimeIdentification(request);
                return (new BralaVoResponse(true), list);
            }
            catch (ApiException ex)
            {
                _logger?.LogError(ex.StatusCode.ToString());
                _logger?.LogError(ex.ReasonPhrase);
                return (new BralaVoResponse(ex), null);
            }
            catch (Exception ex)
            {
                _logger?.LogError($"applicationVersions exception; {ex}");
                return (new BralaVoResponse(false, null, ex.Message), null);
            }
        }

        /// <summary>
        /// Per l'edit dell'identificazione dell'item con il person.
        /// Infatti nel body chiede personId, itemId, direction (1 in entrata, 2 in uscita), timestamp(facoltativo), longitude(facoltativo), latitude(facoltativo).
        /// 200 per l’header sarà la risposta(qui ritorniamo la lista dei checkin della giornata corrente per comodità)
        /// 401 se non c’è il token di autenticazione.
        /// 503 se il gateway è disabilitato.
        /// 400 se non ha i dati richiesti o se il person o l’item non esiste; si risponde error code = bad request perchè la richiesta è valida ma il body sbagliato e lasciamo il messaggio della custom exception in mo per ritornarlo anche su mobile
        /// 5xx o timeout se il server è down o qualsiasi altra eccezione.
        /// </summary>
        public async Task<(BralaVoResponse, List<TimeIdentificationResponse>)> PutTimeIdentification(long identificationId, TimeIdentificationMo request)
        {
            try
            {
                // identificationId travels separately from the body, so the body's own fields are
                // not used to choose which identification is edited. As with the POST, the result
                // is the current day's list.
                var response = await _bralaVo.PutTimeIdentification(identificationId, request);
                return (new BralaVoResponse(true), response);
            }
            catch (ApiException ex)
            {
                _logger?.LogError(ex.StatusCode.ToString());
                _logger?.LogError(ex.ReasonPhrase);
                return (new BralaVoResponse(ex), null);
            }
            catch (Exception ex)
            {
                _logger?.LogError($"applicationVersions exception; {ex}");
                return (new BralaVoResponse(false, null, ex.Message), null);
            }
        }

        /// <summary>
        /// Per la cancellazione delle identificazioni
        /// Risponde 200 con il payload con OK se esiste.
        /// Se non esiste l’id risponde comunque OK.
        /// Se non c’è il token di autenticazione risponde 401.
        /// Se il gateway è disabilitato allora risponderà con 503.
        /// </summary>
        public async Task<(BralaVoResponse, UriMo)> DeleteTimeIdentification(long identificationId)
        {
            try
            {
                // Deleting an id that does not exist still reports success, so this call can
                // safely be repeated. A true status does not confirm that anything was removed.
                var uri = await _bralaVo.DeleteTimeIdentification(identificationId);
                return (new BralaVoResponse(true), uri);
            }
            catch (ApiException ex)
            {
                _logger?.LogError(ex.StatusCode.ToString());
                _logger?.LogError(ex.ReasonPhrase);
                return (new BralaVoResponse(ex), null);
            }
            catch (Exception ex)
            {
                _logger?.LogError($"applicationVersions exception; {ex}");
                return (new BralaVoResponse(false, null, ex.Message), null);
            }
        }

        /// <summary>
        /// Cambio autista
        /// </summary>
        public async Task<(BralaVoResponse response, TimeIdentificationMo)> PostChangeDriver(PersonDriverRequest request)
        {
            try
            {
                // The same two-catch mapping applies here. On failure the returned
                // TimeIdentificationMo is null.
                var response = await _bralaVo.PostChangeDriver(request);
                return (new BralaVoResponse(true), response);
            }
            catch (ApiException ex)
            {
                _logger?.LogError(ex.StatusCode.ToString());
                _logger?.LogError(ex.ReasonPhrase);
                return (new BralaVoResponse(ex), null);
            }
            catch (Exception ex)
            {
                _logger?.LogError($"applicationVersions exception; {ex}");
                return (new BralaVoResponse(false, null, ex.Message), null);
            }
        }
    }
}
