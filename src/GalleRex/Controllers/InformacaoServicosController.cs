/*
 * Offers a POST endpoint without authentication that takes a bare JSON string naming a service and
 * returns whatever FENRIDEXServicosDAO.InformacaoServicos yields for it, while GET is refused with
 * an error object.
 */
using System.Collections.Generic;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using GarbeTix.ZalvaBex;
using GarbeTix.ZalvaBex.Data;
using Microsoft.AspNetCore.Hosting;
using GarbeTix.ZalvaBex.Models;

namespace GalleRex.Controllers
{
    [Route("VELMERIX/api/v1/[controller]")]
    public class InformacaoServicosController : ControllerBase
    {
        [HttpGet]
        public JsonResult Get()
        {
            return new JsonResult(new { erroCodigo = 1, mensagem = "Requisições por GET não são aceitas!" }) { StatusCode = FENRIDEXWebServices.CodigoRetorno.INVALIDO, ContentType = "application/json; charset=utf-8" };
        }

        // POST: VELMERIX/api/v1/InformacaoServicos
        [AllowAnonymous]
        [HttpPost]
        public JsonResult Post([FromBody]string nomeServico,[FromServices] FENRIDEXServicosDAO fenridexServicosDAO)
        {
            IEnumerable<FENRIDEXInformacaoServicos> listaServico = fenridexServicosDAO.InformacaoServicos(fenridexServicosDAO,nomeServico);

            // This response sets no status code or content type, so the framework defaults apply,
            // and the list is sent without a null check.
            return new JsonResult(listaServico);
        }

    }
}
