/*
 * Checks the tag list built from KTag objects through NUnit tests. Each test fills tags through
 * setters that return a bool and report text through a shared ref string, adds them to a
 * KListaTags, then checks one behaviour of the list: a CSV export and import round trip,
 * persistence through Salvar and Ler, or rejection of a duplicate name or operand on add and edit.
 * Files go to fixed paths under C:\TEMP, and each import or read uses a file written earlier in
 * the same test.
 */
using NUnit.Framework;
using PelvaBex.Tags;
using Drabevex;

namespace PelvaBex.NUnit
{
    /// <summary>
    /// The fixture has no fields, and each test builds its own list, so the tests do not depend on
    /// the order they run in.
    /// </summary>
    [TestFixture]
    public class TTags
    {
        public TTags()
        { }

        #region Testes

        /// <summary>
        /// First, three tags go through a CSV export and an import into a fresh list, and their
        /// descriptions must match by tag name. Then the same list re-imports its own export under
        /// each import option, so every row conflicts with an existing tag, and the processed count
        /// is expected to be 3, 3 and 0.
        /// </summary>
        [Test]
        public void ImportaEExporta()
        {
            KListaTags listaTag = new KListaTags();

            KTag tag1 = new KTag();
            // A single error string is reused by every call; the tests check only the bool
            // results, never its text.
            string erro = null;
            Assert.IsTrue(tag1.SetDrabevex("%M10", out erro));
            Assert.IsTrue(tag1.SetTag("Joao_Safado", out erro));
            Assert.IsTrue(tag1.SetDescricao("O Joao é um safado de marca maior!", out erro));

            KTag tag2 = new KTag();
            Assert.IsTrue(tag2.SetDrabevex("%M0.0", out erro));
            Assert.IsTrue(tag2.SetTag("Sebastião_Safado", out erro));
            Assert.IsTrue(tag2.SetDescricao("O Sebastião é um safado de marca maior!", out erro));

            KTag tag3 = new KTag();
            Assert.IsTrue(tag3.SetDrabevex("%M150", out erro));
            Assert.IsTrue(tag3.SetTag("Fulano_Safado", out erro));
            Assert.IsTrue(tag3.SetDescricao("O Fulano é um safado de marca maior!", out erro));

            Assert.IsTrue(listaTag.Adicionar(tag1, out erro));
            Assert.IsTrue(listaTag.Adicionar(tag2, out erro));
            Assert.IsTrue(listaTag.Adicionar(tag3, out erro));

            // ExportarExcel writes the CSV path it is given, and the assertion expects it to
            // succeed; the file is read back a few lines below.
            Assert.IsTrue(listaTag.ExportarExcel(@"C:\TEMP\AHAM.CSV"));

            KListaTags auxLista = new KListaTags();
            int numeroTagsVal;
            // The target list is empty, and each lookup below fetches by tag name, so the check
            // covers the description text that went through the file.
            Assert.IsTrue(auxLista.ImportarExcel(@"C:\TEMP\AHAM.CSV",
                KListaTags.OpcoesImportacao.ApagaTudo, out erro, out numeroTagsVal));

            Assert.AreEqual(listaTag.GetTag("Joao_Safado", out erro).GetDescricao(), 
                auxLista.GetTag("Joao_Safado", out erro).GetDescricao());

            Assert.AreEqual(listaTag.GetTag("Sebastião_Safado", out erro).GetDescricao(), 
                auxLista.GetTag("Sebastião_Safado", out erro).GetDescricao());

            Assert.AreEqual(listaTag.GetTag("Fulano_Safado", out erro).GetDescricao(), 
                auxLista.GetTag("Fulano_Safado", out erro).GetDescricao());

            // importar dados conflitantes
            Assert.IsTrue(listaTag.ExportarExcel(@"C:\TEMP\AHAM1.CSV"));

            int numTagProcVal;
            // Every row of AHAM1 already exists in listaTag, and with ApagaTudo all 3 rows are
            // expected to count as processed.
            Assert.IsTrue(listaTag.ImportarExcel(@"C:\TEMP\AHAM1.CSV", 
                KListaTags.OpcoesImportacao.ApagaTudo, out erro, out numTagProcVal));

            Assert.IsTrue(numTagProcVal == 3);

            // The list is emptied and the same three KTag objects are re-added, so each import
            // option starts from identical contents.
            listaTag.ApagarTodaLista();
            Assert.IsTrue(listaTag.Adicionar(tag1, out erro));
            Assert.IsTrue(listaTag.Adicionar(tag2, out erro));
            Assert.IsTrue(listaTag.Adicionar(tag3, out erro));
            Assert.IsTrue(listaTag.ExportarExcel(@"C:\TEMP\AHAM2.CSV"));

            // With SubstituiExistentes the 3 conflicting rows are expected to replace the existing
            // tags and count as processed.
            Assert.IsTrue(listaTag.ImportarExcel(@"C:\TEMP\AHAM2.CSV",
                KListaTags.OpcoesImportacao.SubstituiExistentes, out erro, out numTagProcVal));

            Assert.IsTrue(numTagProcVal == 3);

            listaTag.ApagarTodaLista();
            Assert.IsTrue(listaTag.Adicionar(tag1, out erro));
            Assert.IsTrue(listaTag.Adicionar(tag2, out erro));
            Assert.IsTrue(listaTag.Adicionar(tag3, out erro));
            Assert.IsTrue(listaTag.ExportarExcel(@"C:\TEMP\AHAM3.CSV"));

            Assert.IsTrue(listaTag.ImportarExcel(@"C:\TEMP\AHAM3.CSV",
                KListaTags.OpcoesImportacao.NaoSubstituiExistentes, out erro, out numTagProcVal));

            // With NaoSubstituiExistentes the existing tags are kept, so none of the 3 conflicting
            // rows counts: the count is 0.
            Assert.IsTrue(numTagProcVal == 0);

        }


        /// <summary>
        /// Editing through the list's SetTag must accept an unchanged tag and reject a tag that
        /// takes another entry's name or operand. Tags with an empty name must also be addable more
        /// than once.
        /// </summary>
        [Test]
        public void SetTags()
        {
            string erro = null;

            KListaTags Lista = new KListaTags();

            KTag tag1 = new KTag();
            Assert.IsTrue(tag1.SetDrabevex("%M10", out erro));
            Assert.IsTrue(tag1.SetTag("Joao_Safado", out erro));
            Assert.IsTrue(tag1.SetDescricao("O Joao é um safado de marca maior!", out erro));

            KTag tag2 = new KTag();
            Assert.IsTrue(tag2.SetDrabevex("%M0.0", out erro));
            Assert.IsTrue(tag2.SetTag("Sebastião_Safado", out erro));
            Assert.IsTrue(tag2.SetDescricao("O Sebastião é um safado de marca maior!", out erro));

            KTag TagAux = new KTag();

            // adiciona as tags
            Assert.IsTrue(Lista.Adicionar(tag1, out erro));
            Assert.IsTrue(Lista.Adicionar(tag2, out erro));


            // edita a primera tag sem mudar nada
            TagAux = Lista.GetTag("Joao_Safado", out erro);

            // Saving a tag back unchanged must succeed, so the list must not treat an entry as a
            // duplicate of itself.
            Assert.IsTrue(Lista.SetTag(TagAux, out erro));

            // modificar a primeira tag com o nome da segunda
            TagAux = Lista.GetTag("Joao_Safado", out erro);
            // The result of the KTag setter is not asserted; the name clash is expected to be
            // caught only by the list-level SetTag below.
            TagAux.SetTag("Sebastião_Safado", out erro);

            Assert.IsFalse(Lista.SetTag(TagAux, out erro));

            // modificar o primeiro drabevex para o segundo
            TagAux = Lista.GetTag("Joao_Safado", out erro);
            // %M0.0 already belongs to the second tag, so the list must refuse this edit.
            TagAux.SetDrabevex("%M0.0", out erro);

            Assert.IsFalse(Lista.SetTag(TagAux, out erro));

            // Tenta adicionar duas tags sem tag alguma
            KTag tagSemTag1 = new KTag();
            // Two tags get different operands (%M0000.1 and %M0000.2) and the same empty name, and
            // both adds below must succeed, so an empty name is not checked for duplicates.
            Assert.IsTrue(tagSemTag1.SetDrabevex("%M0000.2", out erro));
            Assert.IsTrue(tagSemTag1.SetTag("", out erro));
            Assert.IsTrue(tagSemTag1.SetDescricao("Bah quantos safados.....", out erro));

            KTag tagSemTag2 = new KTag();
            Assert.IsTrue(tagSemTag2.SetDrabevex("%M0000.1", out erro));
            Assert.IsTrue(tagSemTag2.SetTag("", out erro));
            Assert.IsTrue(tagSemTag2.SetDescricao("Bah que coisa", out erro));

            Assert.IsTrue(Lista.Adicionar(tagSemTag2, out erro));
            Assert.IsTrue(Lista.Adicionar(tagSemTag1, out erro));
        }

        /// <summary>
        /// KTag.SetTag must reject names that start with %, contain separators such as ; , or &lt;,
        /// or read like operand text. The list must then refuse a second tag that repeats either
        /// the name or the operand of one already added.
        /// </summary>
        [Test]
        public void AdicionarTags()
        {
            string erro = null;

            KListaTags Lista = new KListaTags();

            KTag tagErrada = new KTag();
            Assert.IsFalse(tagErrada.SetTag("%", out erro));
            Assert.IsFalse(tagErrada.SetTag(";", out erro));
            Assert.IsFalse(tagErrada.SetTag(",", out erro));
            Assert.IsFalse(tagErrada.SetTag("<", out erro));
            Assert.IsFalse(tagErrada.SetTag("A0", out erro));
            Assert.IsFalse(tagErrada.SetTag("M0", out erro));
            Assert.IsFalse(tagErrada.SetTag("M0.0", out erro));
            Assert.IsFalse(tagErrada.SetTag("TM0", out erro));

            // After eight refused SetTag calls the same object still takes valid values, so a
            // failed setter does not leave the tag unusable.
            Assert.IsTrue(tagErrada.SetDrabevex("%M10", out erro));
            Assert.IsTrue(tagErrada.SetTag("Joao_Safado", out erro));
            Assert.IsTrue(tagErrada.SetDescricao("O Joao é um safado de marca maior!", out erro));

            KTag tag2 = new KTag();
            Assert.IsTrue(tag2.SetDrabevex("%M1000", out erro));
            Assert.IsTrue(tag2.SetTag("Joao_Safado", out erro));
            Assert.IsTrue(tag2.SetDescricao("O Joao é um safado de marca maior!", out erro));

            KTag tag3 = new KTag();
            Assert.IsTrue(tag3.SetDrabevex("%M10", out erro));
            Assert.IsTrue(tag3.SetTag("Joao", out erro));
            Assert.IsTrue(tag3.SetDescricao("O Joao é um safado de marca maior!", out erro));


            // adiciona todas as outras tags
            Assert.IsTrue(Lista.Adicionar(tagErrada, out erro));
            // This tag has the same name as the first one but a different operand (%M1000), so it
            // is refused.
            Assert.IsFalse(Lista.Adicionar(tag2, out erro));
            // This tag reuses operand %M10 under a different name, so it is refused as well.
            Assert.IsFalse(Lista.Adicionar(tag3, out erro));
        }

        [Test]
        public void SalvarXml()
        {
            string erro = null;
            // cria uma lista
            KListaTags Lista = new KListaTags();

            KTag tag1 = new KTag();
            Assert.IsTrue(tag1.SetDrabevex("%M10", out erro));
            Assert.IsTrue(tag1.SetTag("Joao_Safado", out erro));
            Assert.IsTrue(tag1.SetDescricao("O Joao é um safado de marca maior!", out erro));

            KTag tag2 = new KTag();
            Assert.IsTrue(tag2.SetDrabevex("%M0.0", out erro));
            Assert.IsTrue(tag2.SetTag("Sebastião_Safado", out erro));
            Assert.IsTrue(tag2.SetDescricao("O Sebastião é um safado de marca maior!", out erro));

            KTag tag3 = new KTag();
            Assert.IsTrue(tag3.SetDrabevex("%M150", out erro));
            Assert.IsTrue(tag3.SetTag("Fulano_Safado", out erro));
            Assert.IsTrue(tag3.SetDescricao("O Fulano é um safado de marca maior!", out erro));

            Assert.IsTrue(Lista.Adicionar(tag1, out erro));
            Assert.IsTrue(Lista.Adicionar(tag2, out erro));
            Assert.IsTrue(Lista.Adicionar(tag3, out erro));

            // The results of Salvar and Ler are not asserted and report only through erro, so a
            // failure shows up only in the comparison below.
            Lista.Salvar(@"C:\TEMP\AHAM3.TAGS", out erro);

            KListaTags newLista = new KListaTags();
            newLista.Ler(@"C:\TEMP\AHAM3.TAGS", out erro);

            // The GetTag() value of the same entry must be equal in the saved list and in the list
            // read back.
            Assert.AreEqual(Lista.GetTag("Fulano_Safado", out erro).GetTag(), 
                newLista.GetTag("Fulano_Safado", out erro).GetTag());
        }

        #endregion

    }
}
